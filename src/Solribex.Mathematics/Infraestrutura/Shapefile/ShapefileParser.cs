using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using EsriShapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace Solribex.Mathematics.Infraestrutura.Shapefile
{
    /// <summary>
    /// Lê shapefiles (.shp e .dbf) em <see cref="ShapeMap"/>. As coordenadas são tomadas como longitude/latitude WGS84.
    /// </summary>
    public static class ShapefileParser
    {
        /// <summary>
        /// Lê pontos, polilinhas (uma por parte) e polígonos (o contorno externo de cada parte; furos são ignorados)
        /// com os atributos de cada registro. Registros sem geometria são pulados.
        /// </summary>
        public static ShapeMap ReadShapeFile(Stream shp, Stream dbf)
        {
            using (ShapefileReader reader = EsriShapefile.OpenRead(shp, dbf))
            {
                string[] columns = reader.Fields.Select(field => field.Name).ToArray();
                List<Shape> shapes = new List<Shape>();
                while (reader.Read())
                {
                    object[] values = reader.Fields.Select(field => field.Value).ToArray();
                    Shape shape = ToShape(reader.Geometry, values);
                    if (shape != null)
                    {
                        shapes.Add(shape);
                    }
                }
                return new ShapeMap(columns, shapes);
            }
        }

        private static Shape ToShape(Geometry geometry, object[] values)
        {
            if (geometry == null || geometry.IsEmpty)
            {
                return null;
            }

            IEnumerable<Geometry> parts = Enumerable.Range(0, geometry.NumGeometries).Select(geometry.GetGeometryN);
            switch (geometry)
            {
                case Point point:
                    return new PointShape(ToPosition(point.Coordinate), values);
                case ILineal:
                    return new PolyLineShape(
                        parts.Select(part => new GeoPolyLine2D(ToPositions(part.Coordinates))).ToArray(), values);
                case IPolygonal:
                    return new PolygonShape(
                        parts.Select(part => new GeoPolygon2D(ToRing(((Polygon)part).Shell.Coordinates))).ToArray(), values);
                default:
                    throw new NotSupportedException($"Geometria {geometry.GeometryType} não suportada.");
            }
        }

        private static Position2D ToPosition(Coordinate coordinate)
        {
            return new Position2D(new ArcDegree(coordinate.Y), new ArcDegree(coordinate.X));
        }

        private static Position2D[] ToPositions(Coordinate[] coordinates)
        {
            return coordinates.Select(ToPosition).ToArray();
        }

        /// <summary>O anel do shapefile repete o primeiro vértice no fim; o polígono o fecha sozinho.</summary>
        private static Position2D[] ToRing(Coordinate[] coordinates)
        {
            return ToPositions(coordinates.Take(coordinates.Length - 1).ToArray());
        }
    }
}
