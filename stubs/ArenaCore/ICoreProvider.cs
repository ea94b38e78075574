// Stand-in for the native core's ICoreProvider, which these machines lack: the core hands the
// plug-in a pointer to it when it creates a session. The plug-in only keeps the pointer and calls no
// member of it, so it holds none.
struct ICoreProvider
{
}
