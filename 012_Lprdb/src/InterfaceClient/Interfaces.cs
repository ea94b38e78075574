using System;
using System.Collections.Generic;
using DRAREREX.Misc;
using Lprdb.Args;

namespace Lprdb.InterfaceClient
{
    /// <summary>
    /// A command from the core to a plate-database client; the client dispatches on the command's
    /// interfaces.
    /// </summary>
    public interface ILprCommand
    {
    }

    /// <summary>
    /// How a detected plate is looked up. The numbers are those the LPRDB setup's "method" sends,
    /// in this order.
    /// </summary>
    public enum EQueryMethod
    {
        SEARCH_AS_EQUAL = 0,
        SEARCH_AS_LIKE = 1,
        SEARCH_AS_PATTERN = 2,
        SEARCH_AS_FUZZY = 3,
        SEARCH_AS_SQL = 4
    }

    /// <summary>
    /// The setup of a plate-database object: where and how to look plates up.
    /// </summary>
    public interface ISetupLprCommand : ILprCommand
    {
        Guid Id { get; }
        string ConnectionString { get; }
        string Field { get; }
        string Table { get; }
        int MaxItems { get; }
        HumanNames FieldNames { get; }
        EQueryMethod Method { get; }
        string CustomSQL { get; }
        bool InternalDatabase { get; }
        bool IsExtendedMode { get; set; }
        int MaxErrors { get; }
    }

    /// <summary>
    /// A plate a detector recognised, with the parameters of its event.
    /// </summary>
    public interface INumberDetectedLprCommand : ILprCommand
    {
        string Plate { get; }
        DateTime Time { get; }
        IEnumerable<KeyValuePair<string, string>> Parameters { get; }
    }

    /// <summary>
    /// Builds the SELECT that looks a plate up, in the SQL of one database kind.
    /// </summary>
    public interface ISqlBuilder
    {
        string PlateTable { set; }
        EQueryMethod Method { set; }
        string PlateField { set; }
        IEnumerable<KeyValuePair<string, string>> ViewFields { set; }
        int MaxItems { set; }
        string SQL { set; }
        bool InternalDatabase { get; set; }
        int MaxErrors { set; }
        Guid Id { set; }
        string Plate { set; }
        string ToSql();
    }

    /// <summary>
    /// The client side that a look-up serves: its setup, and where results go.
    /// </summary>
    public interface IController
    {
        event EventHandler OnSetupChange;
        event EventHandler OnDestroy;
        ISetupLprCommand Setup { get; }
        void OnSearchResult(object sender, ContainingEventArgs<SearchResult> e);
    }

    /// <summary>
    /// Looks one plate up and raises the result.
    /// </summary>
    public interface IQueryNumber : IDisposable
    {
        IController Ctrl { get; set; }
        void Execute(INumberDetectedLprCommand cmd);
        event EventHandler<ContainingEventArgs<SearchResult>> OnSearchResult;
    }

    /// <summary>
    /// Looks plates up one after another on a worker of its own.
    /// </summary>
    public interface IQueueWorker : IDisposable
    {
        void Push(INumberDetectedLprCommand number);
        void Run();
        void Stop();
    }

    /// <summary>
    /// A plate-database client of the core: it takes commands and sends messages back.
    /// </summary>
    public interface ILprClient
    {
        string IntellectID { get; set; }
        void Translate(ILprCommand cmd);
        event ContainingEventHandler<Msg> SendMsgToCore;
    }
}
