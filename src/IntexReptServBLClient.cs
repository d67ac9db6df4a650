using System;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace WPFExcelReport
{
    /// <summary>The report service: runs a command's text with its parameters and answers the result.</summary>
    [ServiceContract]
    public interface IIntexReptServBL
    {
        [OperationContract]
        DataSet GetDataSet(string commandText, string[] names, object[] values);
    }

    public class IntexReptServBLClient : ClientBase<IIntexReptServBL>, IIntexReptServBL
    {
        /// <summary>From the one endpoint of this contract in the host's config.</summary>
        public IntexReptServBLClient()
        {
        }

        public IntexReptServBLClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public DataSet GetDataSet(string commandText, string[] names, object[] values)
        {
            return this.Channel.GetDataSet(commandText, names, values);
        }
    }
}
