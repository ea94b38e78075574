// Stand-in for Microsoft SQL Server, which these machines lack. Not SQL Server: a TDS listener on
// 127.0.0.1 that accepts any login and hands each SQL batch and procedure call (RPC) to PostgreSQL
// through Npgsql, in the database that the login names (Initial Catalog, lower-cased). It answers with
// result sets, row counts, output parameters, return status and errors in the form SqlClient reads.
// The T-SQL is handed on with only the translation in Translator.cs; the tables and procedures are in
// schema.sql, written for PostgreSQL.
//
//   dotnet SqlServer.dll [port] [npgsql connection string without Database]
//
// The port defaults to 1433, the connection string to SQLSERVER_STANDIN_PG or
// "Host=127.0.0.1;Username=sqlserver;Password=sqlserver".
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace SqlServer
{
    internal static class Program
    {
        private static async Task<int> Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            string postgres = args.Length > 1 ? args[1]
                : Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PG") ?? "Host=127.0.0.1;Username=sqlserver;Password=sqlserver";
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("[sqlserver] listening on 127.0.0.1:" + port);
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                // Each session blocks on its connection for as long as it is open: a thread of its
                // own, so open sessions never starve the new ones.
                new Thread(() => new TdsSession(client, postgres).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
