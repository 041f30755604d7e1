// Stand-in for the product's hidden set-up call zgeDhnAXqBFnEO9F32p.oVLOcDAcGEaqfqKvLHt.aHk3LcnVEE:
// it does nothing.
namespace zgeDhnAXqBFnEO9F32p
{
    public static class oVLOcDAcGEaqfqKvLHt
    {
        public static void aHk3LcnVEE()
        {
        }
    }
}
