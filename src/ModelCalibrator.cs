/*
 * Looks up per-model corrections by model name. Calibrate starts from scale 1, zero offset and
 * zero rotation. A matching helper then overwrites only the components it sets, leaving the others
 * at those defaults.
 */
using Microsoft.Xna.Framework;
namespace Lucid0
{
    class ModelCalibrator
    {
        /// <summary>
        /// Names are matched exactly and case-sensitively. An unknown name returns the defaults
        /// unchanged.
        /// </summary>
        public static void Calibrate(string modelName, out Vector3 scale, out Vector3 offset, out Vector3 rotation)
        {
            // The defaults must be set here, before the helpers run, because each helper takes ref
            // parameters and assigns only some components.
            scale = new Vector3(1);
            offset = new Vector3(0);
            rotation = new Vector3(0);

            switch(modelName)
            {
                case "box": boxCalibrate(ref scale, ref offset, ref rotation);
                    break;
                case "crate" : crateCalibrate(ref scale, ref offset, ref rotation);
                    break;
                case "wall_window": wallwindowCalibrate(ref scale, ref offset, ref rotation);
                    break;
                case "roof": roofCalibrate(ref scale, ref offset, ref rotation);
                    break;
                case "book": bookCalibrate(ref scale, ref offset, ref rotation);
                    break;
                case "bed": bedCalibrate(ref scale, ref offset, ref rotation);
                    break;
                case "bear": bearCalibrate(ref scale, ref offset, ref rotation);
                    break;
                case "shelf": shelfCalibrate(ref scale, ref offset, ref rotation);
                    break;
                default: break;
            }
        }

        private static void boxCalibrate(ref Vector3 scale, ref Vector3 offset, ref Vector3 rotation)
        {
            scale.X = 0.17f;
            scale.Y = 0.40f;
            scale.Z = 0.39f;
            offset.X = -0.01f;
            // Rotation values are in radians, as MathHelper.Pi is π, so the Y component here is a
            // half turn.
            rotation.Y = MathHelper.Pi;
        }
        private static void crateCalibrate(ref Vector3 scale, ref Vector3 offset, ref Vector3 rotation)
        {
            scale.X = 0.4f;
            scale.Y = 0.39f;
            scale.Z = 0.40f;
            rotation.Y = MathHelper.PiOver2;
            offset.Y = -0.03f;
        }
        private static void wallwindowCalibrate(ref Vector3 scale, ref Vector3 offset, ref Vector3 rotation)
        {
            scale.X = 0.9f;
            scale.Y = 0.76f;
            // Offset and rotation stay at zero for this model.
            scale.Z = 0.19f;
        }
        private static void roofCalibrate(ref Vector3 scale, ref Vector3 offset, ref Vector3 rotation)
        {
            scale.X = 0.025f;
            scale.Y = 0.21f;
            scale.Z = 0.20f;
        }
        private static void bookCalibrate(ref Vector3 scale, ref Vector3 offset, ref Vector3 rotation)
        {
            scale.X = 0.57f;
            scale.Y = 0.11f;
            scale.Z = 0.10f;
        }
        private static void bedCalibrate(ref Vector3 scale, ref Vector3 offset, ref Vector3 rotation)
        {
            scale.X = 0.01f;
            scale.Y = 0.05f;
            scale.Z = 0.04f;
            // The scale is multiplied after the components are set, so the result is (0.011,
            // 0.055, 0.044), not the values written above.
            scale *= 1.10f;
            rotation.Y = MathHelper.PiOver2;
            offset.Y = -0.3f;
        }
        private static void bearCalibrate(ref Vector3 scale, ref Vector3 offset, ref Vector3 rotation)
        {
            scale.X = 0.1f;
            scale.Y = 0.1f;
            scale.Z = 0.10f;
        }
        private static void shelfCalibrate(ref Vector3 scale, ref Vector3 offset, ref Vector3 rotation)
        {
            scale.X = 0.67f;
            scale.Y = 0.67f;
            scale.Z = 0.67f;
            // Only Y is offset. The uniform 0.67 scale keeps proportions.
            offset.Y = -0.1f;
        }
        
    }
}
