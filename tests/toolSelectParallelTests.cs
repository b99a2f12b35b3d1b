/*
 * Writes CSV tables to a new temp folder, runs the example on them and compares the MUIDs left
 * selected in each table. Meanwhile a timer closes every open form except WaitForm and records
 * that one appeared. The cases cover links that share both nodes in either order, the network
 * prefix picking the link table, a network with no parallel links and a link table without TONODE.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.MU.toolSelectParallel;
using Xunit;

public class toolSelectParallelTests
{
    /// <summary>
    /// Once set, this stays true, but xUnit makes a new class instance for each test, so every test
    /// starts with false.
    /// </summary>
    private bool mBoxShown = false;

    // Runs the example on tables (name, text, ...) in a new folder, closing any message box.
    private string[] Run(string network, params string[] tables)
    {
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        for (int i = 0; i < tables.Length; i += 2)
            File.WriteAllText(Path.Combine(folder, tables[i] + ".csv"), tables[i + 1]);
        // A Windows Forms timer ticks only while the thread pumps messages, so forms are closed
        // only during a message loop inside the run.
        using (Timer pCloser = new Timer { Interval = 200, Enabled = true })
        {
            pCloser.Tick += delegate
            {
                foreach (Form pBox in Application.OpenForms.Cast<Form>().Where(f => !(f is WaitForm)).ToArray())
                {
                    mBoxShown = true;
                    pBox.Close();
                }
            };
            return Program.Run(network, folder);
        }
    }

    [Fact]
    public void SelectsTheLinksThatAnotherLinkJoinsToTheSameNodes()
    {
        // L1, L2 and L3 join N1 and N2 in either direction, and L4 and O'Brien join N3 and N4,
        // while L6 stands alone, so only L6 stays unselected.
        string links = "MUID,FROMNODE,TONODE\nL1,N1,N2\nL2,N1,N2\nL3,N2,N1\nL4,N3,N4\nO'Brien,N3,N4\nL6,N5,N6";
        Assert.Equal(new[] { "msm_Link: L1 L2 L3 L4 O'Brien", "msm_Node:" },
            Run("msm_Model", "msm_Link", links, "msm_Node", "MUID\nN1\nN2"));
        Assert.False(mBoxShown);
    }

    [Fact]
    public void NetworkPrefixChoosesTheLinkTable()
    {
        string links = "MUID,FROMNODE,TONODE\nA,N1,N2\nB,N2,N1";
        string[] tables = { "mss_Link", links, "mw_Pipe", links }, none = { "mss_Link:", "mw_Pipe:" };
        Assert.Equal(new[] { "mss_Link:", "mw_Pipe: A B" }, Run("mwNet", tables));
        Assert.Equal(new[] { "mss_Link: A B", "mw_Pipe:" }, Run("mssNet", tables));
        Assert.Equal(none, Run("xNet", tables));
        Assert.Equal(none, Run("msmNet", tables));
        Assert.False(mBoxShown);
    }

    [Fact]
    public void NoParallelLinksSelectsNothing()
    {
        Assert.Equal(new[] { "msm_Link:" }, Run("msm_Model", "msm_Link", "MUID,FROMNODE,TONODE\nL1,N1,N2\nL2,N2,N3"));
        Assert.False(mBoxShown);
    }

    [Fact]
    public void LinkTableWithoutToNodeShowsMessage()
    {
        Assert.Equal(new[] { "msm_Link:" }, Run("msm_Model", "msm_Link", "MUID,FROMNODE\nL1,N1\nL2,N1"));
        Assert.True(mBoxShown);
    }
}
