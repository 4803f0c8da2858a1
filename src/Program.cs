/*
 * Reads a compatibility matrix and a node list into a Params object, then prints the matrix size,
 * the matrix, each node and each altruist with its vector. It returns 1 on a wrong argument count
 * or when reading throws, printing the exception's message. Otherwise it returns 0.
 */
using System;
using System.Linq;

namespace KECyclesAndChains
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: KECyclesAndChains <compatibility matrix> <list of nodes>");
                return 1;
            }
            Params param = new Params();
            try
            {
                // The matrix is read before the node list, and the tests show that reading nodes
                // also changes matrix entries.
                param.ReadCompatMatrix(args[0]);
                param.ReadListOfNodes(args[1]);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
            Console.WriteLine("size " + param.m_size);
            for (int row = 0; row < param.m_size; row++)
                Console.WriteLine(string.Join("\t", Enumerable.Range(0, param.m_size).Select(i => param.m_matrix[i, row])));
            foreach (Node node in param.m_NodeList)
                Console.WriteLine("node " + node.m_index + " patient " + node.m_patientType + " forsum " + node.m_forsum + " donors " + string.Join(",", node.m_donorsType));
            for (int num = 0; num < param.m_AltList.Count; num++)
                Console.WriteLine("altruist " + param.m_AltList[num] + " " + string.Join("\t", Enumerable.Range(0, param.m_altVector.GetLength(1)).Select(j => param.m_altVector[num, j])));
            return 0;
        }
    }
}
