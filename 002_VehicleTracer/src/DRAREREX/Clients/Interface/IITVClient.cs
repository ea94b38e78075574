/*
 * Describes a client identified by id, type and name that can be created with or without a type,
 * released and tested for emptiness.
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
