/*
 * Holds the settings of one plate-search setup, built once from raw values. On the way in, the
 * method number becomes an EQueryMethod and the custom SQL text is decoded from hex.
 */
using System;
using Lprdb.InterfaceClient;
using Lprdb.Args;

namespace Lprdb.ImplementClient
{
    public class SetupLprCommand: ISetupLprCommand
    {
        public SetupLprCommand(Guid id, string con, string fieldName, string tableName, 
            HumanNames humanNames, int maxItems, int method, string customSQL, int maxErrors)
        {
            Id = id;

            ConnectionString = con;
            Field = fieldName;
            Table = tableName;
            FieldNames = humanNames;
            MaxItems = maxItems;
            // The cast has no range check, so any integer is accepted, including ones that no
            // EQueryMethod member names.
            Method = (EQueryMethod)method;

            CustomSQL = DRAREREX.Misc.StringEncoder.DecodeHex(customSQL);

            MaxErrors = maxErrors;
        }

        public Guid Id { get; protected set; }
    
        public string ConnectionString { get; protected set; }

        public string Field { get; protected set; }

        public string Table { get; protected set; }
    
        public int MaxItems { get; protected set; }

        public HumanNames FieldNames { get; protected set; }

        public EQueryMethod Method { get; protected set; }

        public string CustomSQL { get; protected set; }

        /// <summary>
        /// These last three have public setters, so callers can change them after construction;
        /// InternalDatabase and IsExtendedMode start out false.
        /// </summary>
        public bool InternalDatabase { get; set; }

        public bool IsExtendedMode { get; set; }

        public int MaxErrors { get; set; }
    }
}
