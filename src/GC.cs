/*
 * Turns the four blood-type strings into distinct non-zero codes, from O as 1 through AB as 4.
 */
namespace KECyclesAndChains
{
    public static class GC
    {
        public static double ToBloodType(string bloodType)
        {
            switch (bloodType)
            {
                case "O": return 1;
                case "A": return 2;
                case "B": return 3;
                case "AB": return 4;
            }
            // Matching is case-sensitive, so any other string, and null, ends here.
            throw new System.ArgumentException("unknown blood type " + bloodType, "bloodType");
        }
    }
}
