/*
 * Runs the geometry helpers on small hand-made inputs placed around one fixed geographic origin.
 * The local function Em turns offsets in metres east and north into geographic positions through
 * the origin's UTM-relative frame. Texto prints each position together with its UTM form, so every
 * result can be read in metres. The planar ExtendLineSeba case uses plain points instead. Each
 * helper gets its own input, and the results are only printed, not checked.
 */
using System;
using System.Linq;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Exemplo
{
    /// <summary>
    /// The geometry helpers of MapaShapeExtensions and MathExtensions, each on its own input.
    /// </summary>
    static class ExemploGeometria
    {
        public static void Executar()
        {
            var origem = new Position2D(new ArcDegree(-31.6936747666667), new ArcDegree(-58.4499343666667));
            var local = new UtmZoneRelative(origem);
            // Positions given in metres east and north of the origin, and printed both ways.
            Position2D Em(double leste, double norte) => UtmConversions.ToGcs(new PositionUtm2D(new Metre(leste), new Metre(norte)), local);
            string Texto(Position2D p) => $"{p} = {local.ConvertGeoToUtm(p)}";
            string Linha(GeoPolyLine2D linha) => string.Join(Environment.NewLine, linha.Select(p => "    " + Texto(p)));

            Console.WriteLine("== Geometria ==");
            Console.WriteLine($"Origem {origem}, zona UTM {local.Zone}, {local.Datum}");

            var aresta = new GeoEdge2D(Em(0, 0), Em(60, 80));
            Console.WriteLine($"Centroid2 da aresta (0; 0) -> (60; 80): {Texto(aresta.Centroid2())}");

            // The three diagonal points all lie on y = x − 1, inside the 10 × 10 square, so the
            // extension can be checked against that line.
            var quadrado = new Polygon2D(new[] { new Point2D(0, 0), new Point2D(10, 0), new Point2D(10, 10), new Point2D(0, 10) });
            var diagonal = new PolyLine2D(new[] { new Point2D(3, 2), new Point2D(5, 4), new Point2D(7, 6) });
            Console.WriteLine($"ExtendLineSeba de {string.Join(" ", diagonal.Points)} no quadrado 10 x 10: " +
                string.Join(" ", diagonal.ExtendLineSeba(quadrado).Points.Select(p => $"({p.X:0.###}; {p.Y:0.###})")));

            // The field is a 100 m square centred on the origin, and the three-point tent line
            // lies well inside it.
            var talhao = new GeoPolygon2D(new[] { Em(-50, -50), Em(50, -50), Em(50, 50), Em(-50, 50) });
            var linha = new GeoPolyLine2D(new[] { Em(-20, 0), Em(0, 10), Em(20, 0) });
            Console.WriteLine("ExtendLineAlaSeba de (-20; 0) (0; 10) (20; 0) no talhão de 100 m x 100 m:");
            Console.WriteLine(Linha(linha.ExtendLineAlaSeba(talhao)));

            // "soja" is the only four-letter entry, so it is the minimum; the other four tie at
            // five letters, so MaxBy's result shows how ties are resolved.
            var culturas = new[] { "soja", "milho", "aveia", "sorgo", "trigo" };
            Console.WriteLine($"MinBy/MaxBy pelo tamanho em {string.Join(", ", culturas)}: " +
                $"{MapaShapeExtensions.MinBy(culturas, c => c.Length)} / {MapaShapeExtensions.MaxBy(culturas, c => c.Length)}");

            // Most points deviate by at most 0.2 m. The step from (40; 0) back to (32; 1) reverses
            // direction, which tests the 1 m and 45° thresholds.
            var zigueZague = new GeoPolyLine2D(new[] { Em(0, 0), Em(0.5, 0), Em(10, 0.2), Em(20, 0), Em(30, 0.2), Em(40, 0), Em(32, 1), Em(50, 3) });
            Console.WriteLine("SimplifySeba (1 m, 45°) de (0; 0) (0.5; 0) (10; 0.2) (20; 0) (30; 0.2) (40; 0) (32; 1) (50; 3):");
            Console.WriteLine(Linha(zigueZague.SimplifySeba(new Metre(1), new ArcDegree(45))));

            // 350° and 10° differ by 340° taken directly but by 20° across 0°, which makes this a
            // wrap-around case.
            Console.WriteLine($"AbsAngle(-30°) = {new ArcDegree(-30).AbsAngle()}, " +
                $"DeltaAngleAbs(350°, 10°) = {MathExtensions.DeltaAngleAbs(new ArcDegree(350), new ArcDegree(10))}");
        }
    }
}
