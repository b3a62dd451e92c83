// Stand-in for the code's hidden strings. Nothing is decoded: each lookup returns a neutral token
// made of its id ("#" and the id in decimal), so paths, messages and SQL built from them carry it.
namespace StringResources
{
    public static class StringLookup
    {
        public static string ynjP2KCq8(int id)
        {
            return "#" + id;
        }

        public static string GetString(int id)
        {
            return ynjP2KCq8(id);
        }
    }
}

namespace eHOqwodf4EKBS36rPl
{
    public static class k757NcTnakLvFitAU3
    {
        public static string ynjP2KCq8(int id)
        {
            return StringResources.StringLookup.ynjP2KCq8(id);
        }
    }
}
