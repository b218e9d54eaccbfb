/*
 * Provides key-based minimum and maximum selection, the midpoint of a geographic edge, and two
 * routines that lengthen a polyline out to a polygon's boundary. The geographic routines project
 * points into a UTM zone taken from a first point, do the planar work on Point2D values, and
 * convert back with that same zone so both conversions match. The public MinBy and MaxBy forward
 * to private overloads that substitute the default comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Geographic;
using System.Collections.Immutable;
using Solribex.Mathematics.Model.Dimensions;
using Length = Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geometry;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.Algebra.DoublePrecision;
using Solribex.Mathematics.Infraestrutura;
using System.Collections.ObjectModel;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public static class MapaShapeExtensions
    {
        /// <summary>
        /// Passes a null comparer, which the private overload replaces with
        /// Comparer&lt;TKey&gt;.Default; an empty sequence throws.
        /// </summary>
        public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector) { return source.MinBy(selector, null); }
        public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector) { return source.MaxBy(selector, null); }

        /// <summary>
        /// Projects the edge into the zone of its first position and takes the point on its line at
        /// the average of its start and end distances. It then converts that point back to
        /// geographic coordinates.
        /// </summary>
        public static Position2D Centroid2(this GeoEdge2D edge)
        {
            var zone = new UtmZoneRelative(edge[0]);
            var utmEdge = UtmConversions.ToUtm(edge, zone);
            Line2D line = utmEdge.SegmentOf();
            var utmPosition = PositionUtm2D.FromMetrePoint(line.GetPoint(((utmEdge.StartDistance + utmEdge.EndDistance) / 2).Value));
            return UtmConversions.ToGcs(utmPosition,zone);
        }

        /// <summary>
        /// Returns PolyLine2D.Zero unless there are at least two points and one satisfies
        /// bordadura.IsAt. Otherwise it returns the input with one point added before and one
        /// after, so the result is two points longer.
        /// </summary>
        public static PolyLine2D ExtendLineSeba(this PolyLine2D polyLine, Polygon2D bordadura,double distancia =100000)
        {
            if (polyLine.Points.Length >= 2 && polyLine.Points.Any(bordadura.IsAt))
            {
                Edge2D edgeS = new Edge2D(polyLine.Points[0], polyLine.Points[1]);
                // Start candidate: distancia past the first edge's start distance on its line;
                // lineS runs from the first vertex to it.
                Point2D pointS = edgeS.SegmentOf().GetPoint(edgeS.StartDistance + distancia);
                Line2D lineS = new Edge2D(polyLine.Points[0], pointS).SegmentOf();


                Edge2D edgeE = new Edge2D(polyLine.Points[polyLine.Points.Length - 2], polyLine.Points[polyLine.Points.Length - 1]);
                // End candidate: distancia back from the last edge's end distance; lineE runs from
                // the last vertex to it.
                Point2D pointE = edgeE.SegmentOf().GetPoint(edgeE.EndDistance - distancia);
                Line2D lineE = new Edge2D(polyLine.Points[polyLine.Points.Length - 1], pointE).SegmentOf();

                Edge2D[] edges = bordadura.PolyLine2D.GetLinesEdge();
                // Each boundary line may replace a candidate when its intersection's along-line
                // distance is at least the candidate's and below the edge's StartDistance, so
                // later boundary edges can override earlier ones.
                foreach (Edge2D edge in edges)
                {
                    Line2D l = edge.SegmentOf();
                    Point2D iS = l.Intersect(lineS);
                    Point2D iE = l.Intersect(lineE);
                    double distS = lineS.DistanceFromPointAlong(iS);
                    double distE = lineE.DistanceFromPointAlong(iE);
                    if (edgeS.StartDistance > distS && distS >= lineS.DistanceFromPointAlong(pointS)) pointS = iS;
                    if (edgeE.StartDistance > distE && distE >= lineE.DistanceFromPointAlong(pointE)) pointE = iE;
                }

                // Capacity must equal the final count, Length + 2, because MoveToImmutable throws
                // otherwise.
                var points = ImmutableArray.CreateBuilder<Point2D>(polyLine.Points.Length + 2);
                points.Add(pointS);
                points.AddRange(polyLine.Points);
                points.Add(pointE);
                return new PolyLine2D(points.MoveToImmutable());


            }

            return PolyLine2D.Zero;

        }
        /// <summary>
        /// Returns the input unchanged when it has under two points or none satisfies IsAt.
        /// Otherwise it extends ends that satisfy IsAt, finds boundary crossings in UTM, trims to
        /// the run of IsAt points and caps it with two crossings.
        /// </summary>
        public static GeoPolyLine2D ExtendLineAlaSeba(this GeoPolyLine2D geoPolyline, GeoPolygon2D geoPolygon, double distancia = 100000)
        {
            if (geoPolyline.Points.Length < 2 || !geoPolyline.Points.Any(geoPolygon.IsAt)) return geoPolyline;
            // The zone comes from the original first point, before any extension, and serves every
            // conversion below.
            var zone = new UtmZoneRelative(geoPolyline[0]);

            if (geoPolygon.IsAt(geoPolyline[0]))
            {             
                geoPolyline = geoPolyline.Extend(new Length.Metre(distancia));
            }
            // geoPolyline may already be extended at its start, so this reads the new last point.
            if (geoPolygon.IsAt(geoPolyline[geoPolyline.Length - 1]))
            {
                geoPolyline = geoPolyline.Extend(new Length.Metre(distancia),false);
    
            }

            var polyline = new PolyLine2D(geoPolyline.Select(x => (Point2D)zone.ConvertGeoToUtm(in x)).ToArray());

            var polygon = new Polygon2D(geoPolygon.Select(x => (Point2D)zone.ConvertGeoToUtm(in x)).ToArray());

            var edgesp = polygon.PolyLine2D.GetLinesEdge();

            var edgespl = polyline.GetLinesEdge();

            var points= new Collection<Point2D>();
            // The break records at most one crossing per polygon edge: the first polyline edge
            // whose intersection lies within both segments.
            foreach(var edgep in edgesp)
            {
                foreach (var edgepl in edgespl)
                {
                    var intersect = edgep.SegmentOf().Intersect(edgepl.SegmentOf());
                    if (!edgepl.SegmentOf().IsPointWithinLine(intersect) ||
!edgep.SegmentOf().IsPointWithinLine(intersect))
                        continue;

                    points.Add(intersect);
                    break;
                }
            }

            // Fewer than two crossings, or an odd count, returns the extended but untrimmed line.
            if (points.Count < 2 || points.Count % 2!=0)
            {
                return geoPolyline;
            }

            int start, end;
            start = 0;
            end = 0;
            var polylinefiltred = new List<Point2D>(polyline.Points);
            // These loops find the first and last indices whose points satisfy IsAt. For example,
            // if IsAt holds for indices 2 to 5 of 8 points, GetRange(2, 4) keeps those four,
            // including any interior points that fail IsAt.
            for(int i =0; i< geoPolyline.Length;i++)
            {
                var point = geoPolyline[i];
                if (!geoPolygon.IsAt(point))
                    continue;
                start = i;
                break;
            }
            for (int i = geoPolyline.Length-1; i >= 0;i--)
            {
                var point = geoPolyline[i];
                if (!geoPolygon.IsAt(point))
                    continue;
                end = i;
                break;
            }

            polylinefiltred = polylinefiltred.GetRange(start, end - start+1);

            // Only the first and last crossings are used. The one nearer the first kept point goes
            // in front: at 30 m versus 80 m, points[0] is inserted first.
            if ((polylinefiltred[0].Distance(points[0]) < polylinefiltred[0].Distance(points[points.Count - 1])))
            {
                polylinefiltred.Insert(0, points[0]);
                polylinefiltred.Add(points[points.Count - 1]);
            }
            else
            {
                polylinefiltred.Insert(0, points[points.Count - 1]);
                polylinefiltred.Add(points[0]);
            }

            return new GeoPolyLine2D(polylinefiltred.Select(x=>zone.ConvertUtmToGeo(new PositionUtm2D(new Length.Metre(x.X), new Length.Metre(x.Y)))).ToArray());


        }

        /// <summary>
        /// Keeps the first element with the smallest key, since ties do not replace it. Null source
        /// or selector throws ArgumentNullException.
        /// </summary>
        static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");
            if (comparer == null) comparer = Comparer<TKey>.Default;

            using (var sourceIterator = source.GetEnumerator())
            {
                if (!sourceIterator.MoveNext())
                {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                var min = sourceIterator.Current;
                var minKey = selector(min);
                while (sourceIterator.MoveNext())
                {
                    var candidate = sourceIterator.Current;
                    var candidateProjected = selector(candidate);
                    if (comparer.Compare(candidateProjected, minKey) < 0)
                    {
                        min = candidate;
                        minKey = candidateProjected;
                    }
                }
                return min;
            }
        }

        /// <summary>
        /// Same as MinBy with the comparison reversed.
        /// </summary>
        static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");
            if (comparer == null) comparer = Comparer<TKey>.Default;

            using (var sourceIterator = source.GetEnumerator())
            {
                if (!sourceIterator.MoveNext())
                {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                var max = sourceIterator.Current;
                var maxKey = selector(max);
                while (sourceIterator.MoveNext())
                {
                    var candidate = sourceIterator.Current;
                    var candidateProjected = selector(candidate);
                    if (comparer.Compare(candidateProjected, maxKey) > 0)
                    {
                        max = candidate;
                        maxKey = candidateProjected;
                    }
                }
                return max;
            }
        }
    }
}
