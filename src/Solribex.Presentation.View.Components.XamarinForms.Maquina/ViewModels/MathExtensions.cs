/*
 * Thins a geographic polyline in a UTM plane. SimplifySeba removes points by distance from an
 * anchor, then by turn angle, then by perpendicular distance from the current line, and converts
 * the remaining points back with the same zone. DeltaAngleAbs compares directions after
 * normalising them with AbsAngle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Dimensions;
using Length = Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.Algebra.DoublePrecision;
using Solribex.Mathematics.Infraestrutura;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public static class MathExtensions
    {
        public static GeoPolyLine2D SimplifySeba(this GeoPolyLine2D geoPolyline,Length.Metre distancia,ArcDegree deltaAngle)
        {
            if (geoPolyline.Points.Length <= 3)
                return geoPolyline;
            var zone = new UtmZoneRelative(geoPolyline[0]);
            List<Point2D> points = new List<Point2D>(geoPolyline.Select(x => (Point2D)zone.ConvertGeoToUtm(in x)).ToArray());

            int start,index;
            start = 0;  
            // Points closer than distancia to the anchor are dropped once a farther point appears,
            // and that point becomes the anchor. For example, with distancia 10 and points at 3, 6
            // and 11 m, index 3 triggers, two points go, and index drops to 1.
            for(index =1;index<points.Count;index++)
            {

                Point2D A,B;
                A = points[start];
                B = points[index];
                if (A.Distance(B) >= distancia.Value)
                {
                    int removeCount = (index - start) - 1;
                    points.RemoveRange(start + 1, removeCount);
                    index -= removeCount;
                    start = index;

                }
            }
            // Removes the points after the last anchor except the final point. For example, 6
            // points with start 2 lose indices 3 and 4.
            if(start < points.Count - 1)
            {
                points.RemoveRange(start + 1, points.Count - start - 2);
            }

            for (int i = 2; i < points.Count; i++)
            {

                //Calcula e compara se o angulo entre os segmentos

                var vecA = points[i-2]-points[i-1];
                
                // Clockwise direction of vecA in degrees, possibly off by 360: (1,0) gives 0 and
                // (0,1) gives -90.
                var AngA = (new ArcDegree(180/Math.PI*(1.5707963267948966*((1+Math.Sign(vecA.X))*(1-Math.Sign(Math.Pow(vecA.Y,2.0)))-2)+0.7853981633974483*((2+Math.Sign(vecA.X))*Math.Sign(vecA.Y))+Math.Sign(vecA.X*vecA.Y)*Math.Atan((Math.Abs(vecA.X)-Math.Abs(vecA.Y))/(Math.Abs(vecA.X)+Math.Abs(vecA.Y))))));

                var vecB = points[i - 1] - points[i];

                var AngB = (new ArcDegree(180 / Math.PI * (1.5707963267948966 * ((1 + Math.Sign(vecB.X)) * (1 - Math.Sign(Math.Pow(vecB.Y, 2.0))) - 2) + 0.7853981633974483 * ((2 + Math.Sign(vecB.X)) * Math.Sign(vecB.Y)) + Math.Sign(vecB.X * vecB.Y) * Math.Atan((Math.Abs(vecB.X) - Math.Abs(vecB.Y)) / (Math.Abs(vecB.X) + Math.Abs(vecB.Y))))));

                // A turn beyond deltaAngle drops point i, and stepping back tests the next point
                // against the same predecessors.
                if (MathExtensions.DeltaAngleAbs(AngA, AngB) > deltaAngle)
                {
                    points.RemoveAt(i);
                    --i;
                }
            }


            start = 0;
            for (int i = 2; i < points.Count; i++)
            {
                // Calcula a distancia entre a reta e o ponto
                var line = new Line2D(points[start], points[start+1]);
                // For example, start 0 and i 5 remove indices 2 to 4, so i becomes 2 and the next
                // line starts at index 1.
                if (Math.Abs(line.DistanceFromPointNormal(points[i])) >= distancia.Value)
                {


                    var removeCount = (i - start) - 2;
                    points.RemoveRange(start + 2, removeCount);
                    i -= removeCount;
                    start = i - 1;
                }    
            }


            if (start < points.Count - 1)
            {
                points.RemoveRange(start + 1, points.Count - start - 2);
            }

            return new GeoPolyLine2D(points.Select(x => zone.ConvertUtmToGeo(new PositionUtm2D(new Length.Metre(x.X), new Length.Metre(x.Y)))).ToArray());
        }

        public static ArcDegree AbsAngle(this ArcDegree angle)
        {
            // Maps into [0, 360): -30 gives 330 and 400 gives 40.
            return new ArcDegree(360 + (angle.Value % 360)) % 360;
        }
        /// <summary>
        /// Smallest separation, from 0 to 180. For 350 and 10 the distance is 340, giving 180 - 160
        /// = 20.
        /// </summary>
        public static ArcDegree DeltaAngleAbs(ArcDegree angle1, ArcDegree angle2)
        {

            var distance = Math.Abs((angle1.AbsAngle().Value) - (angle2.AbsAngle().Value));            
            return new ArcDegree(180-Math.Abs(distance - 180));

        }
    }
}
