using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;

namespace Lprdb
{
    /// <summary>
    /// The REST API of the plate lists, under http://host:port/: info, and per list
    /// lprdb/{dbId}/create, update, delete (POST, JSON body) and list?compressed= (GET).
    /// </summary>
    [ServiceContract]
    public interface IDbService
    {
        [OperationContract]
        [WebGet(UriTemplate = "info")]
        Task<Stream> Info();

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "lprdb/{dbId}/create")]
        Task<Stream> Create(string dbId, Stream stream);

        [OperationContract]
        [WebGet(UriTemplate = "lprdb/{dbId}/list?compressed={compressed}")]
        Task<Stream> List(string dbId, string compressed);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "lprdb/{dbId}/update")]
        Task<Stream> Update(string dbId, Stream stream);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "lprdb/{dbId}/delete")]
        Task<Stream> Delete(string dbId, Stream stream);
    }
}
