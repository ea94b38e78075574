using System;
using System.Collections;
using System.Collections.Generic;

using DRAREREX.Clients.Interface;

namespace DRAREREX.Clients.Implementation
{
  /// <summary>
  /// Specialization of the <see cref="IITVClientDomen"/> class.
  /// </summary>
  public class DRAREREXClients: IITVClientDomen, IDisposable, IEnumerable<IITVClient>
  {
    /// <summary>
    /// This dictionary is also the lock object for every add, get and remove call.
    /// </summary>
    private Dictionary<string, IITVClient> m_clients = new Dictionary<string, IITVClient>();

    /// <summary>
    /// Constructor, creates an empty container.
    /// </summary>
    public DRAREREXClients() { }

    /// <summary>
    /// Thread safe. Adds the client to the container.
    /// </summary>
    /// <param name="key">Key represents client key (e.g.: ClientType - ClientID). It must be different
    /// for each client in <see cref="DRAREREXClients"/> container.</param>
    /// <param name="client">Client to insert the container.</param>
    /// <returns>The client supplied as parameter if key is absent, otherwise present in the container
    /// client (e.g.: first added with key)</returns>
    public IITVClient AddClient(string key, IITVClient client)
    {
      // ContainsClient locks the same object again. Monitor locks are re-entrant, so this does not
      // deadlock.
      lock (m_clients)
      {
        // On a duplicate key the existing client is kept and returned. The passed client is
        // neither stored nor released.
        if (!ContainsClient(key))
          m_clients.Add(key, client);

        return m_clients[key];
      }
    }

    /// <summary>
    /// Thread safe. Adds the client to the container using its <see cref="IITVClient.Id"/> as the key.
    /// </summary>
    public IITVClient AddClient(IITVClient client)
    {
      lock (m_clients)
      {
        // client must be non-null. A null Id makes the dictionary throw ArgumentNullException.
        if (!ContainsClient(client.Id))
          m_clients.Add(client.Id, client);

        return m_clients[client.Id];
      }
    }

    /// <summary>
    /// Gets the client with the key <paramref name="id"/>.
    /// </summary>
    /// <param name="id">Client key.</param>
    /// <returns>The client <paramref cref="IITVClient"/> if found, an empty client otherwise.</returns>
    public IITVClient GetClient(string id)
    {
      lock (m_clients)
      {
        // Never returns null: an absent key yields a new empty client, so callers check IsEmpty.
        if (ContainsClient(id))
          return m_clients[id];
        else
          return new DRAREREXClient();
      }
    }

    /// <summary>
    /// Removes the client <paramref cref="IITVClient"/> from the container. Calls <paramref cref="IITVClient.Release"/>.
    /// </summary>
    /// <param name="id">Client key, e.g.: ClientType - ClientID.</param>
    public void RemoveClient(string id)
    {
      lock (m_clients)
      {
        if (ContainsClient(id))
        {
          // The client is released before removal, inside the lock, so no other thread can fetch
          // it in between.
          m_clients[id].Release();
          m_clients.Remove(id);
        }
      }
    }

    /// <summary>
    /// Calls <paramref cref="IITVClient.Release"/> for all clients and clears the collection.
    /// </summary>
    public void RemoveAll()
    {
      lock (m_clients)
      {
        foreach (var client in m_clients)
        {
          client.Value.Release();
        }
        m_clients.Clear();
      }
    }

    /// <summary>
    /// Checks whether client with id = <paramref name="id"/> is present.
    /// </summary>
    /// <param name="id">Client key.</param>
    public bool ContainsClient(string id)
    {
      lock (m_clients)
      {
        return m_clients.ContainsKey(id);
      }
    }

    /// <summary>
    /// Releases the container.
    /// </summary>
    public virtual void Dispose()
    {
    }

    #region IEnumerator
    /// <summary>
    /// Returns the enumerator for iteration over the clients collection.
    /// </summary>
    /// <returns>Enumerator over <see cref="IITVClient"/> Values.</returns>
    public IEnumerator<IITVClient> GetEnumerator()
    {
      // Adding or removing clients while iterating makes this enumerator throw
      // InvalidOperationException.
      return m_clients.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_clients.Values.GetEnumerator();
    }

    #endregion IEnumerator
  }
}
