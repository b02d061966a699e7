// Stand-in for the Spine runtime: Skeleton, the blank skeleton's flips and colour (not the real library).
namespace Spine
{
    public class Skeleton
    {
        public bool flipX, flipY;
        float r = 1f, g = 1f, b = 1f, a = 1f;

        public bool FlipX { get { return flipX; } set { flipX = value; } }
        public bool FlipY { get { return flipY; } set { flipY = value; } }
        public float R { get { return r; } set { r = value; } }
        public float G { get { return g; } set { g = value; } }
        public float B { get { return b; } set { b = value; } }
        public float A { get { return a; } set { a = value; } }
    }
}
