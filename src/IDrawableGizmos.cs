/// <summary>
/// Exposes a gizmo toggle along with the OnDrawGizmos callback.
/// </summary>
public interface IDrawableGizmos
{
    bool EnableGizmos { get; set; }

    void OnDrawGizmos();
}
