// Namespace of the HA helper library; its helpers (HA_Extensions, HA_RotateHelper, HA_MoveHelper...)
// sit in the global namespace, so files that import it reach them either way.
namespace HA_Lib
{
}
