/*
 * Builds random sample telemetry in one fixed UTM zone and stores it in the view model's
 * observable collections of continuous, point-summary and intermittent-summary telemetry. Load
 * methods replace a collection with a single entry. Add methods append an entry whose application
 * type comes from the collection's current count. Toggle methods flip visibility on a random
 * entry. In this file only the two Load methods assign the identidadeDispositivoAplicando field,
 * and each Add method does nothing unless that field is set. All methods run synchronously and
 * return an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Presentation.View.Components.Maquina;
using Solribex.Presentation.View.Components.Maquina.Legendas;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
	public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<(SinglePrecisionScreenFactory, ImageFactory), Void>
    {
		private Task AddRandomPositionContinua()
		{
			// Every method derives the zone from Position2D.Zero with the same flag, so points
			// converted to GCS and back to UTM stay in one consistent frame.
			UtmZone zone = UtmZone.FromPosition(Position2D.Zero, false);
			// Random.Next excludes its upper bound, so this gives 3 to 9 positions.
			int quantidade = rnd.Next(3, 10);
			List<Position2D> posicoes = new List<Position2D>();
			for (int i = 0; i < quantidade; i++)
			{
				// Easting and northing each fall in [10, 30) metres.
				posicoes.Add(UtmConversions.ToGcs(new PositionUtm2D(new Metre(rnd.NextDouble() * 20.0 + 10.0), new Metre(rnd.NextDouble() * 20.0 + 10.0)), zone));
			}
			// If the collection is null or the field is unset, the positions generated above are
			// discarded and nothing changes.
			if (ColecaoDeColecaoTelemetriaContinua != null && this.identidadeDispositivoAplicando != null)
			{
				// This local shadows the field. Its type id is the current count cast to a byte,
				// so with 2 entries the new one gets type 2, and counts are distinct only up to
				// 255.
				IdentidadeDispositivoAplicando identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)ColecaoDeColecaoTelemetriaContinua.Count));
				// The shared session field is overwritten as a side effect, even when the Add
				// below does not happen.
				identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
				IEnumerable<TelemetriaContinuaGeometria> telemetriaContinuaGeometria = GetTelemetriaContinuaGeometria(posicoes.ToArray(), sessaoDeTrabalhoSecaoArray, out LegendaExample legenda, out IdentidadeSensor identidadeSensor);
				// An array result is reused as is, and any other sequence is materialised once so
				// it is not enumerated twice.
				TelemetriaContinuaGeometria[] telemetrias = telemetriaContinuaGeometria as TelemetriaContinuaGeometria[] ?? telemetriaContinuaGeometria.ToArray();
				// If the generator yields no telemetry, no empty entry is added.
				if (!telemetrias.Any())
				{
					return Task.CompletedTask;
				}
				// Count is read before Add runs, so this identity carries the same type id as the
				// local one built above.
				ColecaoDeColecaoTelemetriaContinua.Add(new ColecaoTelemetriaContinua(new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)ColecaoDeColecaoTelemetriaContinua.Count)), legenda, identidadeSensor, telemetrias));
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Random.Next(0, Count) always yields a valid index. Null or empty collections are left
		/// alone.
		/// </summary>
		private Task ChangeVisivilityContinua()
		{
			if (ColecaoDeColecaoTelemetriaContinua != null && ColecaoDeColecaoTelemetriaContinua.Any())
			{
				int index = rnd.Next(0, ColecaoDeColecaoTelemetriaContinua.Count);
				ColecaoDeColecaoTelemetriaContinua[index].Visivel = !ColecaoDeColecaoTelemetriaContinua[index].Visivel;
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Replaces the whole point-summary collection with one entry rather than appending to it.
		/// </summary>
		private Task LoadTelemetriaPontualResumida()
		{
			UtmZone zone = UtmZone.FromPosition(Position2D.Zero, false);
			// Two 2 m sections at x = -1 and x = 1 touch at the origin. secaoDeTrabalho must have
			// room for at least two elements.
			secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1.0), new Metre(0.0)), new Metre(2.0), alimentando: true);
			secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1.0), new Metre(0.0)), new Metre(2.0), alimentando: true);
			// Setting this field allows the Add methods to append entries.
			identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
			identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
			List<Position2D> inicios = new List<Position2D>
			{
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(6.0), new Metre(2.0)), zone),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(1.0), new Metre(1.0)), zone),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(10.0), new Metre(7.0)), zone)
			};
			Collection<Position2D[]> grupos = new Collection<Position2D[]>();
			foreach (Position2D inicio in inicios)
			{
				// Each cluster gets 5 to 14 random points plus its starting point.
				int quantidade = rnd.Next(5, 15);
				List<Position2D> grupo = new List<Position2D> { inicio };
				// The start is converted back to UTM metres so that offsets can be added in
				// metres.
				Point2D inicioMetrico = inicio.ToUtm(zone).ToMetrePoint();
				for (int i = 0; i < quantidade; i++)
				{
					// Offsets fall in [-2, 2) on each axis. For the start (6, 2), points land in
					// [4, 8) by [0, 4).
					grupo.Add(new PositionUtm2D(new Metre(inicioMetrico.X) + new Metre(rnd.NextDouble() * 4.0 - 2.0), new Metre(inicioMetrico.Y) + new Metre(rnd.NextDouble() * 4.0 - 2.0)).ToGcs(zone));
				}
				grupos.Add(grupo.ToArray());
			}
			// The list is materialised before the collection takes it.
			List<TelemetriaPontualResumida> telemetrias = GetTelemetriasPontualResumida(grupos, out LegendaExample legenda, out IdentidadeSensor identidadeSensor).ToList();
			ColecaoTelemetriaPontualResumida[] todasAsColecoes = new ColecaoTelemetriaPontualResumida[]
			{
				new ColecaoTelemetriaPontualResumida(identidadeDispositivoAplicando, legenda, identidadeSensor, telemetrias)
			};
			ColecaoDeColecaoTelemetriaPontualResumida = new ObservableCollection<ColecaoTelemetriaPontualResumida>(todasAsColecoes);
			return Task.CompletedTask;
		}

		private Task AddRandomPositionPontualResumida()
		{
			UtmZone zone = UtmZone.FromPosition(Position2D.Zero, false);
			List<Position2D> inicios = new List<Position2D>();
			// Easting falls in [10, 30) and northing in [-30, -10), so new clusters sit south of
			// the Load clusters.
			PositionUtm2D positionUtm2D = new PositionUtm2D(new Metre(rnd.NextDouble() * 20.0 + 10.0), new Metre(rnd.NextDouble() * 20.0 + -30.0));
			inicios.Add(positionUtm2D.ToGcs(zone));
			Collection<Position2D[]> grupos = new Collection<Position2D[]>();
			// The loop runs over a single start, keeping the same group shape the generator
			// expects.
			foreach (Position2D inicio in inicios)
			{
				// The upper bound is excluded, so this gives 10 to 15 extra points.
				int quantidade = rnd.Next(10, 16);
				List<Position2D> grupo = new List<Position2D> { inicio };
				positionUtm2D = inicio.ToUtm(zone);
				Point2D inicioMetrico = positionUtm2D.ToMetrePoint();
				for (int i = 0; i < quantidade; i++)
				{
					// The -2 and +2 cancel, so offsets fall in [0, 5). Points therefore lie only
					// north-east of the start: for a start at (15, -20) they land in [15, 20) by
					// [-20, -15).
					positionUtm2D = new PositionUtm2D(new Metre(inicioMetrico.X) + new Metre(rnd.NextDouble() * 5.0 - 2.0 + 2.0), new Metre(inicioMetrico.Y) + new Metre(rnd.NextDouble() * 5.0 - 2.0 + 2.0));
					grupo.Add(positionUtm2D.ToGcs(zone));
				}
				grupos.Add(grupo.ToArray());
			}
			// Uses the same guard as the continuous Add, so it does nothing until a Load method
			// has set the field.
			if (ColecaoDeColecaoTelemetriaPontualResumida != null && this.identidadeDispositivoAplicando != null)
			{
				IdentidadeDispositivoAplicando identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)ColecaoDeColecaoTelemetriaPontualResumida.Count));
				identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
				IEnumerable<TelemetriaPontualResumida> telemetriasPontualResumida = GetTelemetriasPontualResumida(grupos, out LegendaExample legenda, out IdentidadeSensor identidadeSensor);
				TelemetriaPontualResumida[] telemetrias = telemetriasPontualResumida as TelemetriaPontualResumida[] ?? telemetriasPontualResumida.ToArray();
				// Empty generator output leaves the collection unchanged.
				if (!telemetrias.Any())
				{
					return Task.CompletedTask;
				}
				// Count is evaluated before Add, so the type id matches the one used for the
				// session identity.
				ColecaoDeColecaoTelemetriaPontualResumida.Add(new ColecaoTelemetriaPontualResumida(new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)ColecaoDeColecaoTelemetriaPontualResumida.Count)), legenda, identidadeSensor, telemetrias));
			}
			return Task.CompletedTask;
		}

		private Task ChangeVisivilityPontualResumida()
		{
			// Null or empty collections are skipped. Otherwise one random entry's Visivel is
			// inverted.
			if (ColecaoDeColecaoTelemetriaPontualResumida != null && ColecaoDeColecaoTelemetriaPontualResumida.Any())
			{
				int index = rnd.Next(0, ColecaoDeColecaoTelemetriaPontualResumida.Count);
				ColecaoDeColecaoTelemetriaPontualResumida[index].Visivel = !ColecaoDeColecaoTelemetriaPontualResumida[index].Visivel;
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Works like the point-summary Load, but with five starts, and each cluster is turned into
		/// a chain of edges before generating telemetry.
		/// </summary>
		private Task LoadTelemetriaIntermitenteResumida()
		{
			UtmZone zone = UtmZone.FromPosition(Position2D.Zero, false);
			// These are the same two 2 m sections as the point-summary Load. Whichever Load runs
			// last leaves them, and the shared identities, in place.
			secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1.0), new Metre(0.0)), new Metre(2.0), alimentando: true);
			secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1.0), new Metre(0.0)), new Metre(2.0), alimentando: true);
			identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
			identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
			List<Position2D> inicios = new List<Position2D>
			{
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(6.0), new Metre(2.0)), zone),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(0.0), new Metre(0.5)), zone),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(-8.0), new Metre(2.0)), zone),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(8.5), new Metre(1.0)), zone),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(3.0), new Metre(2.5)), zone)
			};
			Collection<Position2D[]> grupos = new Collection<Position2D[]>();
			foreach (Position2D inicio in inicios)
			{
				// Each chain gets 5 to 14 random points after its start, so it has 6 to 15
				// vertices.
				int quantidade = rnd.Next(5, 15);
				List<Position2D> grupo = new List<Position2D> { inicio };
				Point2D inicioMetrico = inicio.ToUtm(zone).ToMetrePoint();
				for (int i = 0; i < quantidade; i++)
				{
					grupo.Add(new PositionUtm2D(new Metre(inicioMetrico.X) + new Metre(rnd.NextDouble() * 4.0 - 2.0), new Metre(inicioMetrico.Y) + new Metre(rnd.NextDouble() * 4.0 - 2.0)).ToGcs(zone));
				}
				grupos.Add(grupo.ToArray());
			}
			Collection<GeoEdge2D[]> linhas = new Collection<GeoEdge2D[]>();
			foreach (Position2D[] grupo in grupos)
			{
				Collection<GeoEdge2D> arestas = new Collection<GeoEdge2D>();
				// Consecutive points are joined, so n points give n - 1 edges; here every chain
				// has at least 5. The points keep their random order, so the edges can cross.
				for (int j = 0; j < grupo.Length - 1; j++)
				{
					arestas.Add(new GeoEdge2D(grupo[j], grupo[j + 1]));
				}
				linhas.Add(arestas.ToArray());
			}
			List<TelemetriaIntermitenteResumida> telemetrias = GetTelemetriasIntermitenteResumida(linhas, out LegendaExample legenda, out IdentidadeSensor identidadeSensor).ToList();
			ColecaoTelemetriaIntermitenteResumida[] todasAsColecoes = new ColecaoTelemetriaIntermitenteResumida[]
			{
				new ColecaoTelemetriaIntermitenteResumida(identidadeDispositivoAplicando, legenda, identidadeSensor, telemetrias)
			};
			// The intermittent collection is replaced with a new observable collection holding the
			// single entry.
			ColecaoDeColecaoTelemetriaIntermitenteResumida = new ObservableCollection<ColecaoTelemetriaIntermitenteResumida>(todasAsColecoes);
			return Task.CompletedTask;
		}
	}
}
