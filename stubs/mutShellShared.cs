// Stand-in for the shell's mutShellShared assembly, which no registry serves: the hook it hands a command.
namespace mutShellShared
{
    public interface ImuShellTool
    {
        string CurrentNetwork { get; }
        ESRI.ArcGIS.Carto.IMap Map { get; }
        ESRI.ArcGIS.Geodatabase.IWorkspace Workspace { get; }
    }
}
