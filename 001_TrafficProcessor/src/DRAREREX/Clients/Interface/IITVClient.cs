/*
 * Declares a client with a type, id and name that is set up through Create, released with Release,
 * and can report whether it is empty.
 */
using System;
namespace DRAREREX.Clients.Interface
{
    public interface IITVClient
    {
        bool IsEmpty();

        void Create(string type, string id, string name);

        void Create(string id, string name);
        
        void Release();

        string Id { get; set; }

        string Type { get; set; }

        string Name { get; set; }
    }
}
