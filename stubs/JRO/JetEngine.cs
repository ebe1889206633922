// Stand-in for the Jet engine's COM interface (JRO.JetEngine, Microsoft Jet and Replication
// Objects), so that DropCdrTable's cast compiles. No COM class stands behind it off Windows.
namespace JRO
{
    public interface JetEngine
    {
        void CompactDatabase(string SourceConnection, string Destconnection);
    }
}
