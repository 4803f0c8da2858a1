/*
 * Holds one node's index, its patient blood-type code, a forsum value and a list of donor
 * blood-type codes.
 */
using System.Collections.Generic;

namespace KECyclesAndChains
{
    public class Node
    {
        public int m_index;
        public double m_patientType;
        public double m_forsum;
        public List<double> m_donorsType;

        public Node(int index, double type, double forsum)
        {
            this.m_index = index;
            this.m_patientType = type;
            this.m_forsum = forsum;
            // The donor list starts empty so that codes can be appended after construction, one
            // per donor.
            this.m_donorsType = new List<double>();
        }
    }
}
