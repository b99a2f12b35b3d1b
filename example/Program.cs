// The start, doing the shell's part: example NETWORK FOLDER
using System;
using System.Data;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;

namespace LANNOLOR.MU.toolSelectParallel
{
    /// <summary>
    /// The entry point is also the hook handed to OnCreate, carrying the network, map and workspace
    /// that ImuShellTool exposes.
    /// </summary>
    public class Program : mutShellShared.ImuShellTool
    {
        public string CurrentNetwork { get; set; }
        public IMap Map { get; set; }
        public IWorkspace Workspace { get; set; }

        [STAThread]
        public static void Main(string[] args)
        {
            // Needs two arguments, the network name and then the folder.
            foreach (string line in Run(args[0], args[1]))
                Console.WriteLine(line);
        }

        // Clicks the command on a map of the folder's tables; gives a line of selected MUIDs a table.
        public static string[] Run(string network, string folder)
        {
            Workspace pWorkspace = new Workspace(folder);
            Map pMap = new Map();
            pMap.Layers.AddRange(pWorkspace.FeatureClasses.Select(c => new FeatureLayer(c)));

            ICommand pCommand = new toolSelectParallel();
            // OnCreate must come before OnClick, so the command already holds the hook when it is
            // clicked.
            pCommand.OnCreate(new Program { CurrentNetwork = network, Map = pMap, Workspace = pWorkspace });
            pCommand.OnClick();

            // Each line is the table's alias and a colon, then a space and the MUID of each
            // selected row in table order, such as "msm_Link: L1 L2", or just "msm_Node:" when
            // nothing is selected.
            return pMap.Layers.Cast<FeatureLayer>().Select(l => l.FeatureClass.AliasName + ":" + string.Concat(
                ((FeatureClass)l.FeatureClass).Table.Rows.Cast<DataRow>()
                .Where(r => ((SelectionSet)l.SelectionSet).Contains(r))
                .Select(r => " " + r["MUID"]))).ToArray();
        }
    }
}
