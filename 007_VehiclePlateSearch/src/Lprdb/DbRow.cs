/*
 * JSON data shapes exchanged with the server by LprdbService. DbRow is one plate entry, Revision a
 * source and revision pair, DbRowDeleted an id with plates, and GetAnswer the reply that
 * LprdbService.Get deserializes. Lower-case property names match the JSON keys, since Newtonsoft
 * maps properties by name.
 */
using System;
using VehicleTracerCommon;

namespace Lprdb
{
  using System;
  public class Revision
  {
    public string source { get; set; }
    public string revision { get; set; }
  }

  public class DbRow
  {
    public Guid id { get; set; }
    public string plate { get; set; }
    public bool is_active { get; set; }
    public DateTime create_date { get; set; }
    public DateTime finish_date { get; set; }
    public string comment { get; set; }
    public string user_name { get; set; }
    public Revision[] revisions { get; set; }
    public bool deleted { get; set; }
    public string rights { get; set; }
    public string server_name { get; set; }
    public Right[] RightsShadow { get; set; }
  }

  public class DbRowDeleted
  {
    public Guid id { get; set; }
    public string plates { get; set; }
  }

  public class GetAnswer
  {
    public string Status { get; set; }
    public string Id { get; set; }
    public string Error { get; set; }
    public DbRow[] rows { get; set; }
    public string compressedData { get; set; }
  }
}
