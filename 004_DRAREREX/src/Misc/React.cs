namespace DRAREREX.Misc
{
    /// <summary>
    /// A message meant for the core itself rather than for the other modules: the connector's
    /// SendReact hands it to DoReact.
    /// </summary>
    public class React : Msg
    {
        public React(string type, string id, string action)
            : base(type, id, action)
        {
        }
    }
}
