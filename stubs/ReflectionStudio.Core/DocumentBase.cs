// Stand-in for the host shell's document base class: a screen that the shell sets up and shows.
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ReflectionStudio.Components.UserControls
{
    public class DocumentBase : UserControl
    {
        public string Title { get; set; }

        public virtual void SetUp(Dictionary<string, Object> dicParameter)
        {
        }
    }
}
