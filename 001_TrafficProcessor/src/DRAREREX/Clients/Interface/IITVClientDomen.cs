/*
 * Declares a registry of IITVClient objects: add one (optionally under an explicit key), look one
 * up, test for one, remove one by id, or remove all.
 */
namespace DRAREREX.Clients.Interface
{
    public interface IITVClientDomen
    {
        IITVClient AddClient(string key, IITVClient client);
        IITVClient AddClient(IITVClient client);

        IITVClient GetClient(string id);

        void RemoveClient(string id);
        
        void RemoveAll();

        bool ContainsClient(string id);
    }
}
