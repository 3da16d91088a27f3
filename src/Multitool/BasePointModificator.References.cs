using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace Multitool
{
    internal partial class BasePointModificator
    {
        /// <summary>
        /// Runs after transformEntities: moves every reference of the definition, the picked one
        /// included, so that its geometry stays where it was. Each one moves by normDist multiplied
        /// per axis by its own scale factors, turned about Z by its rotation less Beta; the picked
        /// reference thus ends on NewOrigin.
        /// </summary>
        private void moveReferences(Transaction tr, Vector3d normDist)
        {
            foreach (ObjectId id in _def.GetBlockReferenceIds(true, false))
            {
                BlockReference r = tr.GetObject(id, OpenMode.ForWrite, false) as BlockReference;
                double x = normDist.X * r.ScaleFactors.X;
                double y = normDist.Y * r.ScaleFactors.Y;
                double angle = r.Rotation - Beta;
                Vector3d move = new Vector3d(x * Math.Cos(angle) - y * Math.Sin(angle), x * Math.Sin(angle) + y * Math.Cos(angle), normDist.Z * r.ScaleFactors.Z);
                r.Position = r.Position + move;
            }
        }
    }
}
