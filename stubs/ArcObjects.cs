// Stand-in for ArcGIS ArcObjects, which no registry serves: a folder's CSV files as
// feature classes, layers on them and a map that draws nothing.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.esriSystem
{
    public interface UID { object Value { get; set; } }
    public class UIDClass : UID { public object Value { get; set; } }
}

namespace ESRI.ArcGIS.SystemUI
{
    public interface ICommand { void OnCreate(object hook); void OnClick(); }
}

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriSelectionType { esriSelectionTypeHybrid }
    public enum esriSelectionOption { esriSelectionOptionNormal }
    public enum esriSetOperation { esriSetUnion }
    public interface IWorkspace { }
    public interface IQueryFilter { string WhereClause { get; set; } }
    public class QueryFilterClass : IQueryFilter { public string WhereClause { get; set; } }
    public interface IFeature { object get_Value(int index); }
    public interface IFeatureCursor { IFeature NextFeature(); }

    public interface ISelectionSet
    {
        int Count { get; }
        void Combine(ISelectionSet otherSet, esriSetOperation setOp, out ISelectionSet resultSet);
    }

    public interface IFeatureClass
    {
        string AliasName { get; }
        int FindField(string name);
        IFeatureCursor Search(IQueryFilter filter, bool recycling);
        ISelectionSet Select(IQueryFilter filter, esriSelectionType selectionType, esriSelectionOption selectionOption, IWorkspace selectionContainer);
    }

    // A folder in which each *.csv file is a feature class.
    public class Workspace : IWorkspace
    {
        public readonly FeatureClass[] FeatureClasses;

        public Workspace(string folder)
        {
            FeatureClasses = Directory.GetFiles(folder, "*.csv").OrderBy(f => f).Select(f => new FeatureClass(f)).ToArray();
        }
    }

    // A CSV file whose first line names the fields; every value is text.
    public class FeatureClass : IFeatureClass
    {
        public readonly DataTable Table;

        public FeatureClass(string file)
        {
            string[] lines = File.ReadAllLines(file);
            Table = new DataTable(Path.GetFileNameWithoutExtension(file));
            foreach (string name in lines[0].Split(','))
                Table.Columns.Add(name);
            foreach (string line in lines.Skip(1))
                Table.Rows.Add(line.Split(','));
        }

        public string AliasName { get { return Table.TableName; } }
        public int FindField(string name) { return Table.Columns.IndexOf(name); }
        /// <summary>
        /// The filter and the recycling flag are ignored here, so every row comes back, unlike
        /// ArcObjects, which returns only the rows matching the filter's WhereClause.
        /// </summary>
        public IFeatureCursor Search(IQueryFilter filter, bool recycling) { return new FeatureCursor(Table); }

        public ISelectionSet Select(IQueryFilter filter, esriSelectionType selectionType, esriSelectionOption selectionOption, IWorkspace selectionContainer)
        {
            return new SelectionSet(Table.Select(filter.WhereClause));
        }
    }

    // A recycling cursor: it is itself the feature at its row.
    class FeatureCursor : IFeatureCursor, IFeature
    {
        private readonly System.Collections.IEnumerator mRows;

        public FeatureCursor(DataTable table) { mRows = table.Rows.GetEnumerator(); }
        /// <summary>
        /// The same object comes back for every row even when recycling is false, whereas
        /// ArcObjects gives a separate feature for each row in that case.
        /// </summary>
        public IFeature NextFeature() { return mRows.MoveNext() ? this : null; }
        public object get_Value(int index) { return ((DataRow)mRows.Current)[index]; }
    }

    public class SelectionSet : HashSet<DataRow>, ISelectionSet
    {
        public SelectionSet(IEnumerable<DataRow> rows) : base(rows) { }

        public void Combine(ISelectionSet otherSet, esriSetOperation setOp, out ISelectionSet resultSet)
        {
            resultSet = new SelectionSet(this.Union((SelectionSet)otherSet));
        }
    }
}

namespace ESRI.ArcGIS.Carto
{
    public interface ILayer { }
    [Guid("6CA416B1-E160-11D2-9F4E-00C04F6BC78E")]
    public interface IDataLayer { }
    public interface IFeatureLayer : ILayer { IFeatureClass FeatureClass { get; } }
    public interface IFeatureSelection { ISelectionSet SelectionSet { get; set; } void SelectionChanged(); }
    public interface IEnumLayer { void Reset(); ILayer Next(); }
    public interface IMap { IEnumLayer get_Layers(UID uid, bool recursive); void ClearSelection(); }
    public interface IActiveView { void Refresh(); }

    public class FeatureLayer : IFeatureLayer, IFeatureSelection, IDataLayer
    {
        public FeatureLayer(IFeatureClass featureClass) { FeatureClass = featureClass; }
        public IFeatureClass FeatureClass { get; private set; }
        private ISelectionSet mSelectionSet = new SelectionSet(new DataRow[0]);
        public ISelectionSet SelectionSet { get { return mSelectionSet; } set { mSelectionSet = value ?? throw new ArgumentNullException(); } }
        /// <summary>
        /// Does nothing in this stub, unlike ArcObjects, which raises the layer's selection-changed
        /// event.
        /// </summary>
        public void SelectionChanged() { }
    }

    public class Map : IMap, IActiveView
    {
        public readonly List<ILayer> Layers = new List<ILayer>();

        // The layers that implement the interface whose GUID the uid holds.
        public IEnumLayer get_Layers(UID uid, bool recursive)
        {
            Guid wanted = new Guid((string)uid.Value);
            return new EnumLayer(Layers.Where(l => l.GetType().GetInterfaces().Any(i => i.GUID == wanted)));
        }

        public void ClearSelection()
        {
            foreach (FeatureLayer layer in Layers)
                layer.SelectionSet = new SelectionSet(new DataRow[0]);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike ArcObjects, which redraws the view.
        /// </summary>
        public void Refresh() { }
    }

    class EnumLayer : IEnumLayer
    {
        private readonly IEnumerable<ILayer> mLayers;
        private IEnumerator<ILayer> mNext;

        public EnumLayer(IEnumerable<ILayer> layers) { mLayers = layers; }
        public void Reset() { mNext = mLayers.GetEnumerator(); }
        public ILayer Next() { return mNext.MoveNext() ? mNext.Current : null; }
    }
}
