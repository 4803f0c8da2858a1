using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace KECyclesAndChains
{
    /// <summary>
    /// Holds a square compatibility matrix and a node list built from two text files;
    /// ReadCompatMatrix must run before ReadListOfNodes, which reads m_size and m_matrix.
    /// </summary>
    public class Params
    {
        /// <summary>
        /// Number of matrix lines kept by ReadCompatMatrix, used as both dimensions of m_matrix.
        /// </summary>
        public int m_size;
        /// <summary>
        /// Number of altruist indices; it is set at the end of ReadListOfNodes and gives the row
        /// count of m_altVector.
        /// </summary>
        private int m_numOfAlts;
        public int[,] m_matrix = null;
        /// <summary>
        /// One row per altruist with m_size + 1 columns; the last column is never written and stays
        /// zero.
        /// </summary>
        public int[,] m_altVector = null;
        public List<Node> m_NodeList = null;
        public List<int> m_AltList = null;

        public Params()
        {
            this.m_NodeList = new List<Node>();
            this.m_AltList = new List<int>();
        }

        /// <summary>
        /// Linear scan by m_index that throws rather than returning null, so an unknown index in
        /// the list file stops ReadListOfNodes.
        /// </summary>
        public Node FindNodeWithIndex(int Index)
        {
            foreach (var node in this.m_NodeList)
            {
                if (node.m_index == Index)
                    return node;
            }
            throw new System.ArgumentException("node not found", "original");
        }

        public void ReadCompatMatrix(string CompatMatrixFilename)
        {
            List<string> allCompatMatrix = new List<string>();
            string currentLine;
            using (StreamReader reader = new StreamReader("c://RealData/" + CompatMatrixFilename + ".txt"))
            {
                while ((currentLine = reader.ReadLine()) != null)
                {
                    allCompatMatrix.Add(currentLine);
                }
            }

            // Walks backward and drops lines with no '0' or '1', such as blank or header lines.
            var line = allCompatMatrix.Count() - 1;
            for (; line > -1; line--)
            {
                var matrixLine = allCompatMatrix.ElementAt(line);
                if (!matrixLine.Contains("1") && !matrixLine.Contains("0"))
                    allCompatMatrix.Remove(matrixLine);
            }
            // Each kept line must have at least m_size tab-separated integers, or the inner loop
            // fails on indexing or conversion.
            this.m_size = allCompatMatrix.Count();
            this.m_matrix = new int[this.m_size, this.m_size];
            line = 0;
            for (; line < this.m_size; line++)
            {
                var matrixSegments = allCompatMatrix.ElementAt(line).Split('\t');
                for (int i = 0; i < this.m_size; i++)
                    this.m_matrix[i, line] = Convert.ToInt32(matrixSegments[i]);
            }
        }

        public void ReadListOfNodes(string ListNodesFileName)
        {
            List<string> allLinesTable = new List<string>();
            List<int[]> doublePairs = new List<int[]>();
            string currentLine;
            using (StreamReader reader = new StreamReader("c://RealData/" + ListNodesFileName + ".txt"))
            {
                while ((currentLine = reader.ReadLine()) != null)
                {
                    if (currentLine.Length > 0)
                        allLinesTable.Add(currentLine);
                }
            }

            // Section flags: lines before DOUBLES are nodes, lines between DOUBLES and ALTRUISTIC
            // are pairs, and lines after ALTRUISTIC are altruist indices.
            bool notDouble = true, notAltr = true;
            for (int lineNum = 0; lineNum < allLinesTable.Count(); lineNum++)
            {
                string lineTable = allLinesTable.ElementAt(lineNum);
                // Loops so that adjacent markers are all skipped; past the end ElementAtOrDefault
                // yields null, which the break below catches.
                while (lineTable == "DOUBLES" || lineTable == "ALTRUISTIC")
                {
                    if (lineTable == "DOUBLES")
                    {
                        notDouble = false;
                        lineNum++;
                        lineTable = allLinesTable.ElementAtOrDefault(lineNum);
                    }
                    else
                    {
                        notAltr = false;
                        lineNum++;
                        lineTable = allLinesTable.ElementAtOrDefault(lineNum);
                    }
                }
                if (lineTable == null)
                    break;
                if (notDouble)
                {
                    int c = 0;
                    string[] lineSegments = lineTable.Split('\t');
                    // File ids are 1-based; the line "7\t35\t..." gives index 6 and forsum 0.35,
                    // while an empty second or third field leaves -1 or 0.
                    int index = Convert.ToInt32(lineSegments[c]) - 1;
                    c++;
                    double forsum = -1;
                    double type = 0;
                    if (lineSegments[c] != "")
                        forsum = Convert.ToDouble(lineSegments[c]) / 100;
                    c++;
                    if (lineSegments[c] != "")
                        type = GC.ToBloodType(lineSegments[c]);
                    c++;
                    Node don = new Node(index, type, forsum);

                    // Only the first whitespace-separated token of the fourth field is used, and
                    // it becomes the node's first donor type.
                    don.m_donorsType.Add(GC.ToBloodType(lineSegments[c].Split()[0]));
                    m_NodeList.Add(don);
                }
                if (!notDouble && notAltr)
                {
                    string[] lineSegments = lineTable.Split('\t');
                    int individualOne = Convert.ToInt32(lineSegments[0]) - 1;
                    int individualTwo = Convert.ToInt32(lineSegments[1]) - 1;
                    doublePairs.Add(new[] { individualOne, individualTwo });
                }

                if (!notDouble && !notAltr)
                {
                    // The index is recorded and the node is removed, so altruists are not in
                    // m_NodeList; the node must have been listed before DOUBLES.
                    int index = Convert.ToInt32(lineTable) - 1;
                    Node n = FindNodeWithIndex(index);
                    this.m_AltList.Add(index);
                    this.m_NodeList.Remove(n);
                }

            }
            // Runs after all lines so that m_AltList is complete. A pair touching an altruist is
            // left alone; otherwise the second node's first donor type is appended to the first
            // node and the second node is removed.
            foreach (int[] pair in doublePairs)
            {
                int individualOne = pair[0];
                int individualTwo = pair[1];
                bool hasAltruist = false;
                foreach (int k in this.m_AltList)
                {
                    if (k == individualOne || k == individualTwo)
                    {
                        hasAltruist = true;
                        break;
                    }
                }
                if (hasAltruist == false)
                {
                    var indOne = FindNodeWithIndex(individualOne);
                    var indTwo = FindNodeWithIndex(individualTwo);
                    indOne.m_donorsType.Add(indTwo.m_donorsType[0]);
                    this.m_NodeList.Remove(indTwo);
                }
            }
            this.m_numOfAlts = this.m_AltList.Count();
            this.m_altVector = new int[this.m_numOfAlts, m_size + 1];

            // For each altruist, copies its row entries [alt, j] for every non-altruist j, then
            // sets [j, alt] to 1 so every non-altruist column links back to it; entries for other
            // altruists stay zero.
            for (int num = 0; num < m_numOfAlts; num++)
            {
                for (int j = 0; j < m_size; j++)
                {
                    if (!m_AltList.Contains(j))
                    {
                        this.m_altVector[num, j] = this.m_matrix[m_AltList[num], j];
                        if (m_matrix[j, this.m_AltList[num]] != 1)
                        {
                            this.m_matrix[j, this.m_AltList[num]] = 1;
                        }
                    }
                }
            }
        }
    }
}
