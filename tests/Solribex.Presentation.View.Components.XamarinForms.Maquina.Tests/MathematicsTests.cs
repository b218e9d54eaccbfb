/*
 * Tests the geometry and maths helpers the view models rely on: shape extensions, angle
 * arithmetic, UTM projection and rhumb lines, planar lines and polygons, and the Solribex epoch
 * clocks. Geographic inputs are written as metre offsets from Campo through a UtmZoneRelative. Em
 * turns those offsets into positions, and the first PertoDe projects positions back and accepts
 * them within 1 cm. The Point2D overload of PertoDe compares planar points to 1e-9.
 */
using System;
using System.Linq;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels;
using Xunit;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Tests
{
    public class MathematicsTests
    {
        static readonly Position2D Campo = new Position2D(new ArcDegree(-31.7), new ArcDegree(-58.45));
        /// <summary>
        /// Local is centred on Campo, so local (0, 0) is Campo itself.
        /// </summary>
        static readonly UtmZoneRelative Local = new UtmZoneRelative(Campo);

        /// <summary>Position <paramref name="east"/> and <paramref name="north"/> metres from <see cref="Campo"/>.</summary>
        static Position2D Em(double east, double north) =>
            Local.ConvertUtmToGeo(new PositionUtm2D(new Metre(east), new Metre(north)));

        /// <summary>Asserts that <paramref name="actual"/> is within 1 cm of the local point (<paramref name="east"/>, <paramref name="north"/>).</summary>
        static void PertoDe(double east, double north, Position2D actual)
        {
            // Casting to Point2D gives access to Distance in local metres.
            var p = (Point2D)Local.ConvertGeoToUtm(actual);
            Assert.True(p.Distance(new Point2D(east, north)) < 0.01, $"({p.X}; {p.Y}) is not ({east}; {north})");
        }

        static void PertoDe(Point2D expected, Point2D actual) =>
            Assert.True(expected.Distance(actual) < 1e-9, $"{actual} is not {expected}");

        #region MapaShapeExtensions and MathExtensions
        [Fact]
        public void Centroid2_da_o_meio_da_aresta()
        {
            // The midpoint of (0, 0)–(60, 80) is (30, 40).
            PertoDe(30, 40, new GeoEdge2D(Em(0, 0), Em(60, 80)).Centroid2());
        }

        [Fact]
        public void ExtendLineSeba_leva_as_pontas_ate_a_borda_do_quadrado_ou_da_Zero_fora_dele()
        {
            var quadrado = new Polygon2D(new[] { new Point2D(0, 0), new Point2D(10, 0), new Point2D(10, 10), new Point2D(0, 10) });

            // Extending adds one point at each end, so 3 points become 5 and the old points shift
            // up by one index; (7, 5) moves to index 3. The horizontal line at y = 5 meets the
            // square at x = 0 and at x = 10.
            var horizontal = new PolyLine2D(new[] { new Point2D(3, 5), new Point2D(5, 5), new Point2D(7, 5) }).ExtendLineSeba(quadrado);
            // The diagonal has slope 1 through (3, 2), so it hits y = 0 at x = 1 and x = 10 at y =
            // 9. Its 2 points become 4, with the last at index 3.
            var diagonal = new PolyLine2D(new[] { new Point2D(3, 2), new Point2D(7, 6) }).ExtendLineSeba(quadrado);
            // A line wholly outside the square is expected to come back as the PolyLine2D.Zero
            // instance itself.
            var fora = new PolyLine2D(new[] { new Point2D(20, 5), new Point2D(30, 5) }).ExtendLineSeba(quadrado);

            Assert.Equal(5, horizontal.Points.Length);
            PertoDe(new Point2D(0, 5), horizontal.Points[0]);
            PertoDe(new Point2D(7, 5), horizontal.Points[3]);
            PertoDe(new Point2D(10, 5), horizontal.Points[4]);
            PertoDe(new Point2D(1, 0), diagonal.Points[0]);
            PertoDe(new Point2D(10, 9), diagonal.Points[3]);
            Assert.Same(PolyLine2D.Zero, fora);
        }

        [Fact]
        public void ExtendLineAlaSeba_corta_a_linha_na_borda_do_poligono()
        {
            var poligono = new GeoPolygon2D(new[] { Em(-50, -50), Em(50, -50), Em(50, 50), Em(-50, 50) });

            // The first segment has direction (20, 10); going back 1.5 times that from (-20, 0)
            // reaches x = -50, y = -15. The last segment has direction (20, -10); going on 1.5
            // times from (20, 0) reaches (50, -15).
            var linha = new GeoPolyLine2D(new[] { Em(-20, 0), Em(0, 10), Em(20, 0) }).ExtendLineAlaSeba(poligono);

            Assert.Equal(5, linha.Length);
            PertoDe(-50, -15, linha[0]);
            PertoDe(-20, 0, linha[1]);
            PertoDe(20, 0, linha[3]);
            PertoDe(50, -15, linha[4]);
        }

        [Fact]
        public void MinBy_e_MaxBy_dao_o_primeiro_elemento_de_menor_e_de_maior_chave()
        {
            var palavras = new[] { "soja", "milho", "aveia", "sorgo", "trigo" };

            // Lengths are 4, 5, 5, 5 and 5. MinBy gives "soja", and among the ties MaxBy must
            // return the first one, "milho".
            Assert.Equal("soja", MapaShapeExtensions.MinBy(palavras, p => p.Length));
            Assert.Equal("milho", MapaShapeExtensions.MaxBy(palavras, p => p.Length));
            // An empty sequence has no extreme, so InvalidOperationException is expected.
            Assert.Throws<InvalidOperationException>(() => MapaShapeExtensions.MinBy(new string[0], p => p.Length));
        }

        [Fact]
        public void SimplifySeba_reduz_um_zigue_zague_a_uma_reta()
        {
            // The zigzag only wanders 0.2 m off the straight line from (0, 0) to (40, 0), so only
            // the two ends are expected to remain.
            var zigueZague = new GeoPolyLine2D(new[] { Em(0, 0), Em(10, 0.2), Em(20, 0), Em(30, 0.2), Em(40, 0) });

            var reta = zigueZague.SimplifySeba(new Metre(1), new ArcDegree(45));

            Assert.Equal(2, reta.Length);
            PertoDe(0, 0, reta[0]);
            PertoDe(40, 0, reta[1]);

            // The last point stays even when it lies closer than 1 m to the point kept before it.
            var curta = new GeoPolyLine2D(new[] { Em(0, 0), Em(10, 0), Em(20, 0), Em(20.5, 0) }).SimplifySeba(new Metre(1), new ArcDegree(45));
            PertoDe(20.5, 0, curta[curta.Length - 1]);
        }

        [Fact]
        public void SimplifySeba_tira_pontos_proximos_e_curvas_fechadas()
        {
            // (0.5; 0) is closer than 1 m to the start, (12; 1) turns back on (20; 0), (20; 0) lies on the running
            // line from (0; 0) to (10; 0) and (30; 2) turns only 11 degrees.
            var linha = new GeoPolyLine2D(new[] { Em(0, 0), Em(0.5, 0), Em(10, 0), Em(20, 0), Em(12, 1), Em(30, 2) });

            // Only (0, 0), (10, 0) and (30, 2) are expected to survive.
            var simples = linha.SimplifySeba(new Metre(1), new ArcDegree(45));

            Assert.Equal(3, simples.Length);
            PertoDe(0, 0, simples[0]);
            PertoDe(10, 0, simples[1]);
            PertoDe(30, 2, simples[2]);
        }

        [Fact]
        public void AbsAngle_e_DeltaAngleAbs_atravessam_o_norte()
        {
            // -30 wraps to 330 by adding 360, and 370 wraps to 10 by subtracting 360.
            Assert.Equal(330, new ArcDegree(-30).AbsAngle().Value);
            Assert.Equal(10, new ArcDegree(370).AbsAngle().Value);
            // Across north, 350 and 10 are 20 apart rather than 340; 10 and -10 likewise give 20.
            Assert.Equal(20, MathExtensions.DeltaAngleAbs(new ArcDegree(350), new ArcDegree(10)).Value);
            Assert.Equal(20, MathExtensions.DeltaAngleAbs(new ArcDegree(10), new ArcDegree(-10)).Value);
            // 90 and 260 differ by 170, which is shorter than the other way round at 190.
            Assert.Equal(170, MathExtensions.DeltaAngleAbs(new ArcDegree(90), new ArcDegree(260)).Value);
        }
        #endregion

        #region UTM and rhumb lines
        /// <summary>
        /// Each row gives a point, its expected zone and its expected easting and northing. For
        /// -58.45 longitude, (-58.45 + 180) / 6 = 20.3 gives zone 21, and the negative latitude
        /// gives S.
        /// </summary>
        [Theory]
        [InlineData(48.8583, 2.2945, "31N", 448251.898, 5411943.794)]
        [InlineData(-31.6936747666667, -58.4499343666667, "21S", 362585.962, 6492603.729)]
        [InlineData(-33.8688, 151.2093, "56S", 334368.634, 6250948.345)]
        [InlineData(60.39, 5.32, "32N", 297230.220, 6700510.176)]
        public void Utm_confere_com_a_referencia_e_volta_ao_mesmo_ponto(double lat, double lon, string zona, double easting, double northing)
        {
            var posicao = new Position2D(new ArcDegree(lat), new ArcDegree(lon));
            var zone = UtmZone.FromPosition(posicao);

            var utm = posicao.ToUtm(zone);
            var volta = utm.ToGcs(zone);

            Assert.Equal(zona, zone.ToString());
            // Projected coordinates must match within 1 cm, and the inverse must return the input
            // within 1e-9 degrees.
            Assert.Equal(easting, utm.X.Value, 0.01);
            Assert.Equal(northing, utm.Y.Value, 0.01);
            Assert.Equal(lat, volta.Latitude.Value, 1e-9);
            Assert.Equal(lon, volta.Longitude.Value, 1e-9);
        }

        [Fact]
        public void FromPosition_sem_excecoes_usa_so_a_longitude()
        {
            // By longitude alone, (5.32 + 180) / 6 = 30.9 gives zone 31. The theory above expects
            // 32N for the same point with the default call, so the false argument turns off the
            // standard's zone exceptions.
            Assert.Equal("31N", UtmZone.FromPosition(new Position2D(new ArcDegree(60.39), new ArcDegree(5.32)), false).ToString());
        }

        [Fact]
        public void RhumbDestinationPoint_anda_um_quilometro_ao_norte_e_ao_leste()
        {
            var norte = Campo.RhumbDestinationPoint(new Metre(1000), ArcDegree.Zero);
            // A rhumb line at a 90° bearing follows a parallel, so the eastward point must keep
            // latitude -31.7 exactly, as asserted to 1e-12.
            var leste = Campo.RhumbDestinationPoint(new Metre(1000), new ArcDegree(90));
            var nordeste = Campo.RhumbDestinationPoint(new Metre(10), new ArcDegree(45));

            Assert.Equal(-31.6909813626, norte.Latitude.Value, 1e-9);
            Assert.Equal(-58.45, norte.Longitude.Value, 1e-12);
            Assert.Equal(-31.7, leste.Latitude.Value, 1e-12);
            Assert.Equal(-58.45 + 0.0105485770, leste.Longitude.Value, 1e-9);
            var local = (Point2D)Local.ConvertGeoToUtm(nordeste);
            // The 45° result is only checked for lying 10 m from Campo, within 1 cm, in the local
            // frame.
            Assert.Equal(10, local.Distance(new Point2D(0, 0)), 0.01);
        }
        #endregion

        #region Plane geometry
        [Fact]
        public void Intersect_cruza_segmentos_e_nao_cruza_paralelos_nem_fora_do_segmento()
        {
            var a = new Line2D(new Point2D(0, 0), new Point2D(4, 4));

            var cruza = a.Intersect(new Line2D(new Point2D(0, 4), new Point2D(4, 0)));
            var paralelo = a.Intersect(new Line2D(new Point2D(1, 0), new Point2D(5, 4)));
            var fora = a.Intersect(new Line2D(new Point2D(10, 0), new Point2D(10, 1)));

            PertoDe(new Point2D(2, 2), cruza);
            Assert.True(a.IsPointWithinLine(cruza));
            // Parallel lines and a crossing beyond either segment both yield a point with NaN
            // coordinates.
            Assert.True(double.IsNaN(paralelo.X) && double.IsNaN(fora.X));
            Assert.False(a.IsPointWithinLine(new Point2D(5, 5)));
            // The distance is signed. (2, 0) lies to the right of direction (1, 1): the cross
            // product is 1·0 − 1·2 = −2, and −2 / √2 = −√2.
            Assert.Equal(-Math.Sqrt(2), a.DistanceFromPointNormal(new Point2D(2, 0)), 1e-12);
        }

        [Fact]
        public void IsAt_diz_se_o_ponto_esta_dentro_do_poligono_concavo()
        {
            // L-shaped: the square (5..10; 5..10) is cut out.
            var l = new[] { (0.0, 0.0), (10.0, 0.0), (10.0, 5.0), (5.0, 5.0), (5.0, 10.0), (0.0, 10.0) };
            // The same L outline is tested as a planar polygon and, through Em, as a geographic
            // one.
            var plano = new Polygon2D(l.Select(p => (Point2D)p));
            var geo = new GeoPolygon2D(l.Select(p => Em(p.Item1, p.Item2)));

            Assert.True(plano.IsAt(new Point2D(2, 8)));
            Assert.False(plano.IsAt(new Point2D(8, 8)));
            Assert.True(geo.IsAt(Em(8, 2)));
            Assert.False(geo.IsAt(Em(8, 8)));
            // (8, 8) lies in the cut-out corner and (-1, 5) lies left of the outline, so both are
            // outside; (8, 2) is in the lower arm.
            Assert.False(geo.IsAt(Em(-1, 5)));
        }

        [Fact]
        public void Buffer_e_TranslateX_ficam_a_distancia_pedida_da_linha()
        {
            var linha = new GeoPolyLine2D(new[] { Em(0, 0), Em(100, 0), Em(100, 100) });

            var buffer = linha.Buffer(new Metre(5));
            var paralela = GeoUtmConversion.TranslateX(linha, new Metre(15));

            // 4 m from either leg is inside the 5 m buffer and 6 m is outside; (104, 96) sits 4 m
            // east of the northbound leg.
            Assert.True(buffer.IsAt(Em(50, 4)) && buffer.IsAt(Em(104, 96)));
            Assert.False(buffer.IsAt(Em(50, 6)) || buffer.IsAt(Em(106, 50)));
            PertoDe(0, -15, paralela[0]);
            // The offset lies to the right of travel. The eastbound leg moves south to y = -15,
            // the northbound leg moves east to x = 115, and the corner is where the two shifted
            // legs meet, at (115, -15).
            PertoDe(115, -15, paralela[1]);
            PertoDe(115, 100, paralela[2]);
            Assert.Equal(5, linha.Distance(Em(50, -5)).Value, 0.01);
        }

        [Fact]
        public void Extend_acrescenta_um_ponto_no_inicio_ou_no_fim()
        {
            var linha = new GeoPolyLine2D(new[] { Em(0, 0), Em(10, 0) });

            // By default Extend prepends a point 5 m before the start; with false it appends one 5
            // m past the end, at index 2.
            PertoDe(-5, 0, linha.Extend(new Metre(5))[0]);
            PertoDe(15, 0, linha.Extend(new Metre(5), false)[2]);
        }
        #endregion

        [Fact]
        public void Datas_da_epoca_Solribex_seguem_o_relogio()
        {
            // Read before the clocks so it can serve as a lower bound.
            var antes = DateTime.UtcNow;
            var agora = SolribexEpochDateTime.Now.DateTime;
            var grosso = CoarseSolribexEpochDateTime.Now.DateTime;

            Assert.InRange(agora, antes, DateTime.UtcNow);
            // The coarse clock holds whole seconds only, so it may trail the start time by up to
            // one second; hence the lower bound is moved back by 1 s.
            Assert.Equal(0, grosso.Ticks % TimeSpan.TicksPerSecond);
            Assert.InRange(grosso, antes.AddSeconds(-1), DateTime.UtcNow);
            Assert.Equal(DateTime.UtcNow.Date, CoarseSolribexEpochDateTime.Today.DateTime);
        }
    }
}
