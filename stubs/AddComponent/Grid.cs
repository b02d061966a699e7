// Stand-in for the AddComponent list/grid library: Grid, a List laid out in rows and columns (not the real library).
namespace AddComponent
{
    public class Grid : List
    {
    }
}
