/*
 * xUnit tests run Params and Program.Main against small matrix and node files written to a new
 * temporary folder. Each test rewrites those files and changes the process working directory, and
 * Run also redirects Console output, so parallel test runs are turned off for the assembly. The
 * fixture lists four nodes, pairs 1 with 2 and 3 with 4 under DOUBLES, and marks node 4 as
 * altruistic.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KECyclesAndChains
{
    public class ParamsTests
    {
        /// <summary>
        /// The first line is not a row and is skipped, so the four lines after it form a 4x4
        /// matrix.
        /// </summary>
        const string Matrix = "matrix\n0\t1\t1\t0\n1\t0\t0\t1\n0\t1\t0\t0\n1\t1\t0\t0\n";
        /// <summary>
        /// Each node line holds an index, forsum, patient type and donor type, and fields may be
        /// blank. The 1-based indexes come back 0-based.
        /// </summary>
        const string Nodes = "1\t20\tA\tO\n2\t\tA\tB\n3\t\t\tAB\n4\t\t\tO\nDOUBLES\n1\t2\n3\t4\nALTRUISTIC\n4\n";

        // Writes the files below a new folder's c:/RealData/ and makes that folder the working directory.
        static void WriteRealData(string matrix, string nodes)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "c:", "RealData"));
            File.WriteAllText(Path.Combine(folder, "c:", "RealData", "matrix.txt"), matrix);
            File.WriteAllText(Path.Combine(folder, "c:", "RealData", "nodes.txt"), nodes);
            Environment.CurrentDirectory = folder;
        }

        [Fact]
        public void ReadCompatMatrixSkipsOtherLinesAndStoresColumnThenRow()
        {
            WriteRealData(Matrix, Nodes);
            Params param = new Params();
            param.ReadCompatMatrix("matrix");
            Assert.Equal(4, param.m_size);
            // File row 0 is 0 1 1 0, so [2,0] holds 1. [0,2] comes from row 2, which is 0 1 0 0,
            // so it holds 0.
            Assert.Equal(1, param.m_matrix[2, 0]);
            Assert.Equal(0, param.m_matrix[0, 2]);
        }

        [Fact]
        public void ReadListOfNodesJoinsDoublesAndMovesAltruists()
        {
            WriteRealData(Matrix, Nodes);
            Params param = new Params();
            param.ReadCompatMatrix("matrix");
            param.ReadListOfNodes("nodes");
            // Node 2 joins node 1, and node 4 is removed as an altruist even though it is paired
            // with node 3, which leaves indexes 0 and 2.
            Assert.Equal(new[] { 0, 2 }, param.m_NodeList.Select(n => n.m_index));
            Node first = param.m_NodeList[0], third = param.m_NodeList[1];
            // Node 1's donor O comes first, followed by node 2's donor B.
            Assert.Equal(new[] { GC.ToBloodType("O"), GC.ToBloodType("B") }, first.m_donorsType);
            // A forsum of 20 is read as 0.2.
            Assert.Equal(0.2, first.m_forsum);
            Assert.Equal(new[] { GC.ToBloodType("AB") }, third.m_donorsType);
            // A blank patient type reads as 0, and a blank forsum reads as -1.
            Assert.Equal(0, third.m_patientType);
            Assert.Equal(-1, third.m_forsum);
            Assert.Equal(new[] { 3 }, param.m_AltList);
            // Flattened row by row, the vector has five entries, with 1 only at position 1.
            Assert.Equal(new[] { 0, 1, 0, 0, 0 }, param.m_altVector.Cast<int>());
            // File row 3 is 1 1 0 0, but after the nodes are read, entry [2,3] is 1.
            Assert.Equal(new[] { 1, 1, 1, 0 }, Enumerable.Range(0, 4).Select(j => param.m_matrix[j, 3]));

            // A section header on the last line: no altruist is listed.
            WriteRealData(Matrix, Nodes.Replace("ALTRUISTIC\n4\n", "ALTRUISTIC\n"));
            param = new Params();
            param.ReadCompatMatrix("matrix");
            param.ReadListOfNodes("nodes");
            Assert.Empty(param.m_AltList);
            Assert.Equal(new[] { 0, 2 }, param.m_NodeList.Select(n => n.m_index));
        }

        [Fact]
        public void ToBloodTypeGivesEachTypeItsOwnNonZeroNumber()
        {
            var types = new[] { "O", "A", "B", "AB" }.Select(GC.ToBloodType).ToList();
            Assert.Equal(4, types.Distinct().Count());
            // Code 0 stays unused, because a blank patient type is expected to read as 0.
            Assert.DoesNotContain(0.0, types);
        }

        static int Run(string nodes, out string output)
        {
            WriteRealData(Matrix, nodes);
            StringWriter writer = new StringWriter();
            // Console output is still going to this writer after Run returns.
            Console.SetOut(writer);
            int result = Program.Main(new[] { "matrix", "nodes" });
            output = writer.ToString();
            return result;
        }

        [Fact]
        public void MainPrintsTheNodes()
        {
            string output;
            Assert.Equal(0, Run(Nodes, out output));
            Assert.Contains("node 0 patient " + GC.ToBloodType("A") + " forsum 0.2 donors " + GC.ToBloodType("O") + "," + GC.ToBloodType("B"), output);
            // The altruist line shows index 3, then the vector entries separated by tabs.
            Assert.Contains("altruist 3 0\t1\t0\t0\t0", output);
        }

        [Fact]
        public void MainReturnsOneWithTheMessageWhenReadingThrows()
        {
            string output;
            // Altruist 5 matches none of the listed nodes, so Main prints the exception's message
            // and returns 1.
            Assert.Equal(1, Run("1\t\tA\tO\nDOUBLES\nALTRUISTIC\n5\n", out output));
            Assert.Contains("node not found", output);
            // X is not one of the four blood types, so the message thrown by ToBloodType is
            // printed.
            Assert.Equal(1, Run("1\t\tA\tX\n", out output));
            Assert.Contains("unknown blood type X", output);
        }
    }
}
