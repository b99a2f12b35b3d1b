/*
 * An ArcGIS command that selects every link in the current network's link layer that has another
 * link joining the same two nodes, in either direction. OnCreate must run first: it stores the
 * shell hook, its workspace and its map as an active view, which OnClick then uses. OnClick finds
 * the link layer from the network name and runs one attribute query per link. It unions the hits
 * into one selection set and applies it to the layer, while a wait form shows progress and offers
 * cancel.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace LANNOLOR.MU.toolSelectParallel
{
    [Guid("3E26D10C-61A8-442c-A0B3-D5416CCC7169")]
    [ClassInterface(ClassInterfaceType.None)]
    public class toolSelectParallel : ESRI.ArcGIS.SystemUI.ICommand 
    {
        #region Class Members
        
        /// <summary>
        /// Set only in OnCreate; OnClick dereferences it without a null check.
        /// </summary>
        private mutShellShared.ImuShellTool mMuHook = null;
        private IWorkspace mWorkSpace = null;
        private IActiveView mActiveView = null;

        #endregion
        #region Overriden Class Methods

        /// <summary>
        /// Occurs when the tool is clicked
        /// </summary>
        public void OnClick()
        {

            IEnumLayer pEnumLayer;
            ILayer pLayer;
            IFeatureLayer pLine = null;

            UID pUid = new UIDClass();
            // Limits the layer enumeration to data layers (IDataLayer).
            pUid.Value = "{6CA416B1-E160-11D2-9F4E-00C04F6BC78E}";

            // The name prefix picks the feature class alias to look for, e.g. a network named
            // "mw..." gives "mw_Pipe".
            string Net = mMuHook.CurrentNetwork;

			string strFind = "";
			if(Net.StartsWith("msm"))
				strFind="msm_Link";
			else if(Net.StartsWith("mw"))
				strFind="mw_Pipe";
			else if(Net.StartsWith("mss"))
				strFind="mss_Link";
	
			// Any other prefix leaves the tool with nothing to do.
			if(strFind=="")
			return;

			// Passing true also walks into group layers.
			pEnumLayer = mMuHook.Map.get_Layers(pUid, true);

            pEnumLayer.Reset();

            pLayer = pEnumLayer.Next();

            while (pLayer != null)
            {
                pLine = pLayer as IFeatureLayer;

                if (pLine != null)
                {
                    //FeatureClass alias name
                    if (pLine.FeatureClass.AliasName == strFind)
                        break;
                }

                pLayer = pEnumLayer.Next();

            }

            // The test is on pLayer, not pLine, because after a full loop with no alias match
            // pLine may still hold the last feature layer seen.
            if (pLayer == null)
                return;

            IFeatureClass pLineClass =pLine.FeatureClass ;

            // Clears every layer's selection up front, so cancelling or finding nothing leaves the
            // map with no selection.
            mMuHook.Map.ClearSelection();

            IQueryFilter pFilter = new QueryFilterClass();
			int iTO=pLineClass.FindField("TONODE");
			int iFrom=pLineClass.FindField("FROMNODE");
			int iMuId=pLineClass.FindField("MUID");

			// The query below needs both node fields, so it cannot run without them.
			if(iFrom==-1 ||iTO==-1)
			{
				MessageBox.Show("You need to run the project check tool before using this tool");
				return;
			}

			WaitForm pWaitForm=new WaitForm();


            try
            {
                pWaitForm.Show();

                mActiveView.Refresh();

                // A recycling cursor reuses one feature object, so each row's values are read
                // before NextFeature is called again.
                IFeatureCursor  pCur = pLineClass.Search(null, true);
                IFeature pFeat = pCur.NextFeature();

                ISelectionSet pTotalNetSel =null;
				int counter=0;
				int foundCounter=0;

                while (pFeat != null)
                {
					counter++;
					pWaitForm.countlbl.Text=counter.ToString();
					if(pWaitForm.CancelPress)
					{
						pWaitForm.Close();
						return;
					}
					// Lets the wait form repaint and register a cancel click during the long loop.
					Application.DoEvents();

					// For a link with MUID A, FROMNODE N1 and TONODE N2, this matches every other
					// link running N1 to N2 or N2 to N1. Because the match is symmetric, both
					// links of a parallel pair end up selected.
					pFilter.WhereClause="MUID <> '" + QuoteValue(pFeat.get_Value(iMuId)) + "' AND ((TONODE='" + QuoteValue(pFeat.get_Value(iTO)) + "' AND FROMNODE='" + QuoteValue(pFeat.get_Value(iFrom)) + "') OR (TONODE='" + QuoteValue(pFeat.get_Value(iFrom)) + "' AND FROMNODE='" + QuoteValue(pFeat.get_Value(iTO)) + "'))";
						
					ISelectionSet pSel = pLineClass.Select(pFilter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, mWorkSpace);
					if(pSel.Count>0)
					{
						foundCounter++;
						pWaitForm.Foundlbl.Text=foundCounter.ToString();
						
						if(pTotalNetSel==null)
							pTotalNetSel=pSel;
						else
						{
							// Unions the new hits into the running set, and the result replaces
							// it.
							pSel.Combine (pTotalNetSel,esriSetOperation.esriSetUnion,out pTotalNetSel);							
						}
					}

                    pFeat = pCur.NextFeature();
                }
				IFeatureSelection pFeatSelc = (IFeatureSelection)pLine;

				// When nothing matched, the layer keeps the selection cleared above.
				if(pTotalNetSel!=null)
					pFeatSelc.SelectionSet = pTotalNetSel;

				pFeatSelc.SelectionChanged ();

				pWaitForm.Hide();
				pWaitForm.Close();

                mActiveView.Refresh();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error encountered: " + ex.Message);
				pWaitForm.Close();
			}
        }

        /// <summary>
        /// Doubles single quotes so a value like A'1 becomes A''1 and stays inside its SQL string
        /// literal. A null value becomes an empty string.
        /// </summary>
        private static string QuoteValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Occurs when this command is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public void OnCreate(object hook)
        {
            // Throws if the host passes a hook of another type.
            mMuHook = (mutShellShared.ImuShellTool)hook;

            // Get the workspace
            mWorkSpace = mMuHook.Workspace;
            // The map is cast to IActiveView so OnClick can refresh the display.
            mActiveView = (IActiveView)mMuHook.Map;

        }
        
        #region Ovveride for unused Class Members

        public int Bitmap { get { return 0; } }
        public string Caption { get { return "Select Parallel Pipes"; } }
        public string Category { get { return "MIKE URBAN"; } }
        /// <summary>
        /// Checked and Enabled are constant, so the command is always available.
        /// </summary>
        public bool Checked { get { return true; } }
        public bool Enabled { get { return true; } }
        public int HelpContextID { get { return 0; } }
        public string HelpFile { get { return null; } }
        public string Message { get { return "Select Parallel Pipeps"; } }
        public string Name { get { return "Select Parallel Pipeps"; } }
        public string Tooltip { get { return "Select Parallel Pipeps"; } }

		
		#endregion
		#endregion
	}
}
