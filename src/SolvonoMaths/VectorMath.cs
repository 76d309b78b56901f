/*
 * Splits a velocity against a surface normal. BodyComp keeps the part along the surface when the
 * player hits a slope, so he slides down it at the speed that part has.
 */
using Microsoft.Xna.Framework;

namespace SolvonoMaths
{
    public static class VectorMath
    {
        /// <summary>
        /// i is the part along the surface, j the part along the normal; i + j is the whole vector.
        /// </summary>
        public struct UnitVectorPair2D
        {
            public Vector2 i;
            public Vector2 j;
        }

        public static UnitVectorPair2D MakeComposite(Vector2 p_vector, Vector2 p_normal)
        {
            Vector2 normal = Vector2.Normalize(p_normal);
            Vector2 along_normal = Vector2.Dot(p_vector, normal) * normal;

            return new UnitVectorPair2D
            {
                i = p_vector - along_normal,
                j = along_normal
            };
        }
    }
}
