// Stand-in for the ProCamera2D camera library: its namespace only, which src/ imports but takes no type from (not the real library).
namespace Com.LuisPedroFonseca.ProCamera2D
{
}
