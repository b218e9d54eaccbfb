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
			UtmZone gcs = UtmZone.FromPosition(in Position2D.Zero, false);
			int num = rnd.Next(3, 10);
			List<Position2D> list = new List<Position2D>();
			for (int i = 0; i < num; i++)
			{
				list.Add(UtmConversions.ToGcs(new PositionUtm2D(new Metre(rnd.NextDouble() * 20.0 + 10.0), new Metre(rnd.NextDouble() * 20.0 + 10.0)), gcs));
			}
			if (ColecaoDeColecaoTelemetriaContinua != null && this.identidadeDispositivoAplicando != null)
			{
				IdentidadeDispositivoAplicando identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)ColecaoDeColecaoTelemetriaContinua.Count));
				identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
				IEnumerable<TelemetriaContinuaGeometria> telemetriaContinuaGeometria = GetTelemetriaContinuaGeometria(list.ToArray(), sessaoDeTrabalhoSecaoArray, out LegendaExample legenda, out IdentidadeSensor identidadeSensor);
				TelemetriaContinuaGeometria[] array = telemetriaContinuaGeometria as TelemetriaContinuaGeometria[] ?? telemetriaContinuaGeometria.ToArray();
				if (!array.Any())
				{
					return Task.CompletedTask;
				}
				IdentidadeDispositivoAplicando item = new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)ColecaoDeColecaoTelemetriaContinua.Count));
				ColecaoDeColecaoTelemetriaContinua.Add(new ColecaoTelemetriaContinua(item, legenda, identidadeSensor, array));
			}
			return Task.CompletedTask;
		}

		private Task ChangeVisivilityContinua()
		{
			if (ColecaoDeColecaoTelemetriaContinua != null && ColecaoDeColecaoTelemetriaContinua.Any())
			{
				int index = rnd.Next(0, ColecaoDeColecaoTelemetriaContinua.Count);
				ColecaoDeColecaoTelemetriaContinua[index].Visivel = !ColecaoDeColecaoTelemetriaContinua[index].Visivel;
			}
			return Task.CompletedTask;
		}

		private Task LoadTelemetriaPontualResumida()
		{
			UtmZone gcs = UtmZone.FromPosition(in Position2D.Zero, false);
			secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1.0), new Metre(0.0)), new Metre(2.0), alimentando: true);
			secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1.0), new Metre(0.0)), new Metre(2.0), alimentando: true);
			identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
			identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
			List<Position2D> list = new List<Position2D>
			{
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(6.0), new Metre(2.0)), gcs),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(1.0), new Metre(1.0)), gcs),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(10.0), new Metre(7.0)), gcs)
			};
			Collection<Position2D[]> collection = new Collection<Position2D[]>();
			foreach (Position2D item in list)
			{
				int num = rnd.Next(5, 15);
				List<Position2D> list2 = new List<Position2D> { item };
				Point2D point2D = item.ToUtm(gcs).ToMetrePoint();
				for (int i = 0; i < num; i++)
				{
					list2.Add(new PositionUtm2D(new Metre(point2D.X) + new Metre(rnd.NextDouble() * 4.0 - 2.0), new Metre(point2D.Y) + new Metre(rnd.NextDouble() * 4.0 - 2.0)).ToGcs(gcs));
				}
				collection.Add(list2.ToArray());
			}
			List<TelemetriaPontualResumida> list3 = GetTelemetriasPontualResumida(collection, out LegendaExample legenda, out IdentidadeSensor identidadeSensor).ToList();
			ColecaoTelemetriaPontualResumida[] value = new ColecaoTelemetriaPontualResumida[1]
			{
				new ColecaoTelemetriaPontualResumida(identidadeDispositivoAplicando, legenda, identidadeSensor, list3)
			};
			ColecaoDeColecaoTelemetriaPontualResumida = new ObservableCollection<ColecaoTelemetriaPontualResumida>(value);
			return Task.CompletedTask;
		}

		private Task AddRandomPositionPontualResumida()
		{
			UtmZone gcs = UtmZone.FromPosition(in Position2D.Zero, false);
			List<Position2D> list = new List<Position2D>();
			PositionUtm2D positionUtm2D = new PositionUtm2D(new Metre(rnd.NextDouble() * 20.0 + 10.0), new Metre(rnd.NextDouble() * 20.0 + -30.0));
			list.Add(positionUtm2D.ToGcs(gcs));
			List<Position2D> list2 = list;
			Collection<Position2D[]> collection = new Collection<Position2D[]>();
			foreach (Position2D item in list2)
			{
				int num = rnd.Next(10, 16);
				List<Position2D> list3 = new List<Position2D> { item };
				positionUtm2D = item.ToUtm(gcs);
				Point2D point2D = positionUtm2D.ToMetrePoint();
				for (int i = 0; i < num; i++)
				{
					positionUtm2D = new PositionUtm2D(new Metre(point2D.X) + new Metre(rnd.NextDouble() * 5.0 - 2.0 + 2.0), new Metre(point2D.Y) + new Metre(rnd.NextDouble() * 5.0 - 2.0 + 2.0));
					list3.Add(positionUtm2D.ToGcs(gcs));
				}
				collection.Add(list3.ToArray());
			}
			if (ColecaoDeColecaoTelemetriaPontualResumida != null && this.identidadeDispositivoAplicando != null)
			{
				IdentidadeDispositivoAplicando identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)ColecaoDeColecaoTelemetriaPontualResumida.Count));
				identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
				IEnumerable<TelemetriaPontualResumida> telemetriasPontualResumida = GetTelemetriasPontualResumida(collection, out LegendaExample legenda, out IdentidadeSensor identidadeSensor);
				TelemetriaPontualResumida[] array = telemetriasPontualResumida as TelemetriaPontualResumida[] ?? telemetriasPontualResumida.ToArray();
				if (!array.Any())
				{
					return Task.CompletedTask;
				}
				ColecaoDeColecaoTelemetriaPontualResumida.Add(new ColecaoTelemetriaPontualResumida(new IdentidadeDispositivoAplicando(identidadeDispositivo, new IdentidadeTipoAplicacao((byte)ColecaoDeColecaoTelemetriaPontualResumida.Count)), legenda, identidadeSensor, array));
			}
			return Task.CompletedTask;
		}

		private Task ChangeVisivilityPontualResumida()
		{
			if (ColecaoDeColecaoTelemetriaPontualResumida != null && ColecaoDeColecaoTelemetriaPontualResumida.Any())
			{
				int index = rnd.Next(0, ColecaoDeColecaoTelemetriaPontualResumida.Count);
				ColecaoDeColecaoTelemetriaPontualResumida[index].Visivel = !ColecaoDeColecaoTelemetriaPontualResumida[index].Visivel;
			}
			return Task.CompletedTask;
		}

		private Task LoadTelemetriaIntermitenteResumida()
		{
			UtmZone gcs = UtmZone.FromPosition(in Position2D.Zero, false);
			secaoDeTrabalho[0] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1.0), new Metre(0.0)), new Metre(2.0), alimentando: true);
			secaoDeTrabalho[1] = new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1.0), new Metre(0.0)), new Metre(2.0), alimentando: true);
			identidadeDispositivoAplicando = new IdentidadeDispositivoAplicando(identidadeDispositivo, identidadeTipoAplicacao);
			identidadeSessao = new IdentidadeSessaoDeTrabalho(identidadeDispositivoAplicando, CoarseSolribexEpochDateTime.Now);
			List<Position2D> list = new List<Position2D>
			{
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(6.0), new Metre(2.0)), gcs),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(0.0), new Metre(0.5)), gcs),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(-8.0), new Metre(2.0)), gcs),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(8.5), new Metre(1.0)), gcs),
				UtmConversions.ToGcs(new PositionUtm2D(new Metre(3.0), new Metre(2.5)), gcs)
			};
			Collection<Position2D[]> collection = new Collection<Position2D[]>();
			foreach (Position2D item in list)
			{
				int num = rnd.Next(5, 15);
				List<Position2D> list2 = new List<Position2D> { item };
				Point2D point2D = item.ToUtm(gcs).ToMetrePoint();
				for (int i = 0; i < num; i++)
				{
					list2.Add(new PositionUtm2D(new Metre(point2D.X) + new Metre(rnd.NextDouble() * 4.0 - 2.0), new Metre(point2D.Y) + new Metre(rnd.NextDouble() * 4.0 - 2.0)).ToGcs(gcs));
				}
				collection.Add(list2.ToArray());
			}
			Collection<GeoEdge2D[]> collection2 = new Collection<GeoEdge2D[]>();
			foreach (Position2D[] item2 in collection)
			{
				Collection<GeoEdge2D> collection3 = new Collection<GeoEdge2D>();
				for (int j = 0; j < item2.Length - 1; j++)
				{
					collection3.Add(new GeoEdge2D(item2[j], item2[j + 1]));
				}
				collection2.Add(collection3.ToArray());
			}
			List<TelemetriaIntermitenteResumida> list3 = GetTelemetriasIntermitenteResumida(collection2, out LegendaExample legenda, out IdentidadeSensor identidadeSensor).ToList();
			ColecaoTelemetriaIntermitenteResumida[] value = new ColecaoTelemetriaIntermitenteResumida[1]
			{
				new ColecaoTelemetriaIntermitenteResumida(identidadeDispositivoAplicando, legenda, identidadeSensor, list3)
			};
			ColecaoDeColecaoTelemetriaIntermitenteResumida = new ObservableCollection<ColecaoTelemetriaIntermitenteResumida>(value);
			return Task.CompletedTask;
		}
	}
}
