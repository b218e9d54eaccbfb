/*
 * Builds a fixed map scene in memory: one polygon and a family of parallel lines laid across it. A
 * closed ring of positions becomes a GeoPolygon2D, and an open run of positions becomes a
 * GeoPolyLine2D. Two loops shift that base line sideways by TranslateX in 10-metre steps on each
 * side. Each shifted copy goes through ExtendLineAlaSeba against the polygon and is appended to
 * the single line entry. The method shares state with the rest of the partial class only through
 * the two Mutable collections it assigns. The polygon must exist before the loops, because the
 * loops extend every copy against it, and the line collection must be assigned before them,
 * because they index into it.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Composites;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.ListasBase;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Mensagens;
using Solribex.Maquina.Mensagens.ModuloBase.ViewModel.Cultivo;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<(SinglePrecisionScreenFactory Screen, ImageFactory image), Void>
    {
        /// <summary>
        /// Does all of its work synchronously and returns an already finished Task, so awaiting it
        /// completes at once. Every call rebuilds both collections from the same literal data and
        /// replaces whatever they held before, so repeated calls give the same scene rather than
        /// piling up lines.
        /// </summary>
        private Task Test4()
        {
            // Ring of 61 positions for the polygon outline. The last entry repeats the first
            // exactly, so the ring is stored closed with 60 distinct vertices. If points are
            // edited, keep the first and last equal, because the code passes the array to
            // GeoPolygon2D as it stands and adds no closing vertex of its own.
            var coordinates = new[]
                {
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3231967470148), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937901368395)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3232241960697), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.938184476688)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3232633260984), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.939463646677)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3232611446114), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.940705301399)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3232488074703), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.940966575065)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3230255174354), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.94143541361)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3229578592959), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941665804111)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3229583627093), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941869347194)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3230254810183), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.94209617197)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3231387324416), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942267792139)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.323301728748), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942403224461)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3235104159202), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942483791193)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3237135046313), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942491397131)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3239069471438), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942436264596)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3241087577619), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942293306978)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.324318219794), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942006594711)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3244479540776), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941891029705)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3245981874948), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941852614773)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3247416755033), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941883548733)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3248953860399), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942016205256)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3250765288952), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942344432815)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3252002058699), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942486483907)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3253572320346), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942568611667)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3255488297172), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942585115704)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.325714885133), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942531780701)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3258828142447), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942383462467)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3260000450574), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.942125968975)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3260353737305), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941818515382)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3260028872514), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.94146602568)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3256708615043), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.940579352372)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3255715221421), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.940197327643)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3254705449206), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937206344498)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3254501268162), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937009882544)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3253736949637), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936839694721)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3252465606328), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936709007185)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3251010584103), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936638412744)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.324901471763), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936624977366)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3246734237963), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936717632547)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3244861051761), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936898219935)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3243206683171), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937248229007)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3242018818857), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937427784899)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3240096566376), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937548010793)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3238353408132), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937566338785)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3236612517989), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937511530142)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3235109032904), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937378201163)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3232787149965), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936384575054)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3232048624421), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936183573187)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3230939825238), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936030837119)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3229339094932), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.935928973035)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3224597662367), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.935962711392)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3222161421843), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936105682016)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3220328199676), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936286121184)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3218868101373), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936518414491)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3217963908062), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.936782664221)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3217679129718), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937073298406)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3218048075285), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937350554539)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3218801669295), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937564851443)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3219828006033), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937715240744)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.322142071253), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937825104909)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3231140434618), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937875486035)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3231967470148), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.937901368395))
                };

            // Ten positions for the base line that every parallel copy is derived from. Unlike the
            // polygon ring, this run is open: its first and last entries differ, and it is wrapped
            // in a GeoPolyLine2D rather than a polygon. Changing these points moves the whole fan
            // of parallel lines, because both loops translate this one line.
            var coordinates3 = new[]
            {
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3233826817895), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.94196120257)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3236022652811), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941678894892)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3237930268043), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941529221336)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3241347350146), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941410282696)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3242579049179), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.941308132872)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3243871802387), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.940821754845)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3244698395794), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.940650754575)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.324618778334), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.94051575533)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.3250801726995), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.940410007047)),
                    new Position2D(new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(21.325084369397), new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(-157.940409633068))
            };

            // Built once and used three times: as the drawn shape, and as the boundary handed to
            // ExtendLineAlaSeba in both loops. Replacing it here changes both what is shown and
            // how far each parallel line is carried.
            var poligono = new GeoPolygon2D(coordinates);

            // Replaces the polygon collection with a new one holding exactly one entry, which
            // holds exactly one shape. The style is given through LegendaFixa with a Color and a
            // Paint built from literal arguments. Those values are passed through unchanged and
            // nothing else in this method reads them.
            ColecaoDeInformacaoShapePoligonoMutable = new ObservableCollection<InformacaoShapePoligono>(new[]
                {
                    new InformacaoShapePoligono(
                        new [] {
                            new ShapePoligono(poligono,0,0,0,0,0)

                                            },
                        poligono: new LegendaFixa(new Solribex.Mathematics.Model.Drawing.Color(100,0,128,0),new Solribex.Mathematics.Model.Drawing.Paint(0f,Solribex.Mathematics.Model.Drawing.Colors.Black, true)))
                });


            // Base line that is drawn once as built, and that also serves as the fixed origin for
            // every translated copy. Neither loop changes it. Each iteration starts again from
            // this untouched value, so offsets never build up from one pass to the next.
            var linha = new GeoPolyLine2D(coordinates3);


            // Creates the line collection with one entry whose style is a single red LegendaFixa.
            // Both loops below reach this entry as index 0. They add to its Linhas instead of
            // creating new entries, so all 76 lines end up sharing one legend. This assignment has
            // to stay above the loops: moved after them, the loops would index a collection that
            // is not yet assigned or left over from an earlier state.
            ColecaoDeInformacaoShapeLinhaMutable = new ObservableCollection<InformacaoShapeLinha>(new[]
                {
                    new InformacaoShapeLinha(
                        new[] {
                            new ShapeLinha(linha,0,0,0,0,0)
                                            },
                        linha: new LegendaFixa(Solribex.Mathematics.Model.Drawing.Colors.Red))
                });

            for (int i = 1; i <= 55; i++)
            {
                // The offset is measured from the original line, not from the previous copy, so
                // the gap between neighbours is always the same step. The gap between the i = 4
                // copy and the i = 5 copy is 50 m − 40 m = 10 m. The name GeoUtmConversion
                // suggests the shift is done in a projected, metre-based frame rather than in raw
                // degrees.
                var linhanovaX = GeoUtmConversion.TranslateX(linha, new Metre(i * 10));

                // Each shifted copy is passed through ExtendLineAlaSeba with the same polygon and
                // the same literal second argument as in the negative loop. The copy stored in the
                // collection is this returned line, not the raw translation. If the two loops are
                // to stay symmetric, keep this argument the same in both.
                linhanovaX = linhanovaX.ExtendLineAlaSeba(poligono, 100_000);
                // Appends to the Linhas of the one entry built above. Because the collection is an
                // ObservableCollection, anything bound to it is notified of each new line as it is
                // added.
                ColecaoDeInformacaoShapeLinhaMutable[0].Linhas.Add(new ShapeLinha(linhanovaX, 0, 0, 0, 0, 0));
            }

            // Negative side of the fan, and shorter than the positive side: i runs from 1 to 20,
            // giving 20 copies. Together with the 55 from the first loop, that is 75 lines added,
            // plus the base line created with the entry. The two sides are uneven on purpose only
            // in the sense that the code says so; changing either upper bound changes the line
            // count directly.
            for (int i = 1; i <= 20; i++)
            {
                // The same step as the positive loop with the sign flipped, so offsets run from
                // −10 m down to −200 m. For example, i = 20 gives Metre(−200). Here too each copy
                // is taken from the untouched base line, so spacing stays uniform and no error
                // builds up across iterations.
                var linhanovaX = GeoUtmConversion.TranslateX(linha, new Metre(i * -10));

                // Repeats the positive loop's ExtendLineAlaSeba call with the same polygon and the
                // same literal argument. Copies on both sides of the base line are therefore
                // treated the same way before they are stored.
                linhanovaX = linhanovaX.ExtendLineAlaSeba(poligono, 100_000);
                // Adds to the same index-0 entry as the positive loop. The negative copies come
                // after all 55 positive ones in Linhas, so the stored order is: the base line,
                // then the +10 m to +550 m copies, then the −10 m to −200 m copies.
                ColecaoDeInformacaoShapeLinhaMutable[0].Linhas.Add(new ShapeLinha(linhanovaX, 0, 0, 0, 0, 0));
            }

            // Nothing is awaited inside the method. All of the collection changes have already
            // happened by the time this completed Task is returned.
            return Task.CompletedTask;
        }

    }
}
