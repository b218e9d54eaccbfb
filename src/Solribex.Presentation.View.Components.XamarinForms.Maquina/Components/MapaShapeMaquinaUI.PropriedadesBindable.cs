using System.Collections.ObjectModel;
using System.ComponentModel;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Maquina;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public partial class MapaShapeMaquinaUI : MapaShapeUI
    {
        /// <summary>
        /// No binding mode is given, so this property binds OneWay. Within this partial it is
        /// reassigned from the selected vehicle's position on every Status change.
        /// </summary>
        public static readonly BindableProperty SelectedVehiclePosicaoGpsProperty =
            BindableProperty.Create(nameof(SelectedVehiclePosicaoGps), typeof(Position2D), typeof(MapaShapeUI),
                propertyChanged: SelectedVehiclePosicaoGpsPropertyChanged);

        /// <summary>
        /// This property is also OneWay. It is assigned only while the vehicle moves faster than
        /// velocidadeMinima, so a slow or stopped vehicle keeps the last heading written.
        /// </summary>
        public static readonly BindableProperty SelectedVehicleGpsHeadingProperty =
            BindableProperty.Create(nameof(SelectedVehicleGpsHeading), typeof(ArcDegree), typeof(MapaShapeUI),
                propertyChanged: SelectedVehicleGpsHeadingPropertyChanged);

        /// <summary>
        /// TwoWay, so a value assigned by the control flows back to the bound source. The default
        /// null means no vehicle is selected.
        /// </summary>
        public static readonly BindableProperty SelectedVehicleProperty =
            BindableProperty.Create(nameof(SelectedVehicle), typeof(DispositivoTrabalhando), typeof(MapaShapeMaquinaUI),
                null, BindingMode.TwoWay, propertyChanged: SelectedVehiclePropertyChanged);

        public static readonly BindableProperty ColecaoDeColecaoApontamentoAlarmeProperty =
            BindableProperty.Create(nameof(ColecaoDeColecaoApontamentoAlarme),
                typeof(ObservableCollection<ColecaoApontamentoAlarme>), typeof(MapaShapeMaquinaUI),
                null, BindingMode.TwoWay, propertyChanged: ColecaoDeColecaoApontamentoAlarmePropertyChanged);

        public static readonly BindableProperty ColecaoDeColecaoTelemetriaPontualProperty =
            BindableProperty.Create(nameof(ColecaoDeColecaoTelemetriaPontual),
                typeof(ObservableCollection<ColecaoTelemetriaPontual>), typeof(MapaShapeMaquinaUI),
                null, BindingMode.TwoWay, propertyChanged: ColecaoDeColecaoTelemetriaPontualPropertyChanged);

        public static readonly BindableProperty ColecaoDeColecaoTelemetriaIntermitenteProperty =
            BindableProperty.Create(nameof(ColecaoDeColecaoTelemetriaIntermitente),
                typeof(ObservableCollection<ColecaoTelemetriaIntermitente>), typeof(MapaShapeMaquinaUI),
                null, BindingMode.TwoWay, propertyChanged: ColecaoDeColecaoTelemetriaIntermitentePropertyChanged);

        public static readonly BindableProperty ColecaoDeColecaoTelemetriaContinuaProperty =
            BindableProperty.Create(nameof(ColecaoDeColecaoTelemetriaContinua),
                typeof(ObservableCollection<ColecaoTelemetriaContinua>), typeof(MapaShapeMaquinaUI),
                null, BindingMode.TwoWay, propertyChanged: ColecaoDeColecaoTelemetriaContinuaPropertyChanged);

        /// <summary>
        /// Unlike its neighbours, this property passes no default and no mode, so it is OneWay with
        /// a null default.
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoApontamentoAlarmeResumidoProperty =
            BindableProperty.Create(nameof(ColecaoDeColecaoApontamentoAlarmeResumido),
                typeof(ObservableCollection<ColecaoApontamentoAlarmeResumido>), typeof(MapaShapeMaquinaUI),
                propertyChanged: ColecaoDeColecaoApontamentoAlarmeResumidoPropertyChanged);

        /// <summary>
        /// Holds the same element type as ColecaoDeColecaoApontamentoAlarmeResumido. Its items are
        /// drawn through AddBandeira and removed through ClearAllImages.
        /// </summary>
        public static readonly BindableProperty BandeirasProperty =
            BindableProperty.Create(nameof(Bandeiras), typeof(ObservableCollection<ColecaoApontamentoAlarmeResumido>),
                typeof(MapaShapeMaquinaUI), null, BindingMode.TwoWay, propertyChanged: BandeirasPropertyChanged);

        public static readonly BindableProperty ColecaoDeColecaoTelemetriaPontualResumidaProperty =
            BindableProperty.Create(nameof(ColecaoDeColecaoTelemetriaPontualResumida),
                typeof(ObservableCollection<ColecaoTelemetriaPontualResumida>), typeof(MapaShapeMaquinaUI),
                null, BindingMode.TwoWay, propertyChanged: ColecaoDeColecaoTelemetriaPontualResumidaPropertyChanged);

        public static readonly BindableProperty ColecaoDeColecaoTelemetriaIntermitenteResumidaProperty =
            BindableProperty.Create(nameof(ColecaoDeColecaoTelemetriaIntermitenteResumida),
                typeof(ObservableCollection<ColecaoTelemetriaIntermitenteResumida>), typeof(MapaShapeMaquinaUI),
                null, BindingMode.TwoWay, propertyChanged: ColecaoDeColecaoTelemetriaIntermitenteResumidaPropertyChanged);

        public static readonly BindableProperty ColecaoDeColecaoTelemetriaContinuaResumidaProperty =
            BindableProperty.Create(nameof(ColecaoDeColecaoTelemetriaContinuaResumida),
                typeof(ObservableCollection<ColecaoTelemetriaContinuaResumida>), typeof(MapaShapeMaquinaUI),
                null, BindingMode.TwoWay, propertyChanged: ColecaoDeColecaoTelemetriaContinuaResumidaPropertyChanged);

        public static readonly BindableProperty VeiculosProperty =
            BindableProperty.Create(nameof(Veiculos), typeof(ObservableCollection<DispositivoTrabalhando>),
                typeof(MapaShapeMaquinaUI), null, BindingMode.TwoWay, propertyChanged: VeiculosPropertyChanged);

        public static readonly BindableProperty ImplementsProperty =
            BindableProperty.Create(nameof(Implements), typeof(ObservableCollection<Controlador>),
                typeof(MapaShapeMaquinaUI), null, BindingMode.TwoWay, propertyChanged: ImplementsPropertyChanged);


        public static readonly BindableProperty ColecaoDeInformacaoShapePontoProperty =
            BindableProperty.Create(nameof(ColecaoDeInformacaoShapePonto),
                typeof(ObservableCollection<InformacaoShapePonto>), typeof(MapaShapeUI), null, BindingMode.TwoWay,
                propertyChanged: ColecaoDeInformacaoShapePontoPropertyChanged);

        public static readonly BindableProperty ColecaoDeInformacaoShapeLinhaProperty =
            BindableProperty.Create(nameof(ColecaoDeInformacaoShapeLinha),
                typeof(ObservableCollection<InformacaoShapeLinha>), typeof(MapaShapeUI), null, BindingMode.TwoWay,
                propertyChanged: ColecaoDeInformacaoShapeLinhaPropertyChanged);

        public static readonly BindableProperty ColecaoDeInformacaoShapePoligonoProperty =
            BindableProperty.Create(nameof(ColecaoDeInformacaoShapePoligono),
                typeof(ObservableCollection<InformacaoShapePoligono>), typeof(MapaShapeUI), null, BindingMode.TwoWay,
                propertyChanged: ColecaoDeInformacaoShapePoligonoPropertyChanged);

        public static readonly BindableProperty ColecaoDeInformacaoShapePontoMutableProperty =
            BindableProperty.Create(nameof(ColecaoDeInformacaoShapePontoMutable),
                typeof(ObservableCollection<InformacaoShapePonto>), typeof(MapaShapeUI), null, BindingMode.TwoWay,
                propertyChanged: ColecaoDeInformacaoPontoMutablePropertyChanged);

        public static readonly BindableProperty ColecaoDeInformacaoShapeLinhaMutableProperty =
            BindableProperty.Create(nameof(ColecaoDeInformacaoShapeLinhaMutable),
                typeof(ObservableCollection<InformacaoShapeLinha>), typeof(MapaShapeUI), null, BindingMode.TwoWay,
                propertyChanged: ColecaoDeInformacaoShapeLinhaMutablePropertyChanged);

        public static readonly BindableProperty ColecaoDeInformacaoShapePoligonoMutableProperty =
            BindableProperty.Create(nameof(ColecaoDeInformacaoShapePoligonoMutable),
                typeof(ObservableCollection<InformacaoShapePoligono>), typeof(MapaShapeUI), null, BindingMode.TwoWay,
                propertyChanged: ColecaoDeInformacaoShapePoligonoMutablePropertyChanged);

        /// <summary>
        /// Defaults to 2000. The name gives the unit as metres.
        /// </summary>
        public static readonly BindableProperty DistanciaMinimaKdTreeEnMetrosProperty =
            BindableProperty.Create(nameof(DistanciaMinimaKdTreeEnMetros), typeof(double), typeof(MapaShapeUI),
                2000d, BindingMode.TwoWay,
                propertyChanged: DistanciaMinimaKdTreeEnMetrosPropertyChanged);

        /// <summary>
        /// The default ManobraInfo is built once, when this static field initialises. Every control
        /// that never sets the property returns that same instance, so mutating it affects all of
        /// them.
        /// </summary>
        public static readonly BindableProperty ManobraInfoProperty =
            BindableProperty.Create(nameof(ManobraInfo), typeof(ManobraInfo), typeof(MapaShapeUI),
                new ManobraInfo(), BindingMode.TwoWay, propertyChanged: ManobraInfoPropertyChanged);

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public static readonly BindableProperty EscalaVeiculosProperty =
            BindableProperty.Create(nameof(EscalaVeiculos), typeof(double), typeof(MapaShapeUI),
                1d, BindingMode.TwoWay, propertyChanged: EscalaVeiculosPropertyChanged);

        /// <summary>
        /// Handles PropertyChanged from the selected vehicle and reacts only when Status changes.
        /// The position is always copied, but heading and floor lines wait until the speed exceeds
        /// velocidadeMinima.
        /// </summary>
        private void VeiculoSelecionadoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // With no selection there is no Status to read, so the event is ignored.
            if (SelectedVehicle == null)
                return;

            // Any other property of the vehicle is ignored, even one that shares a name with a
            // property inside Status.
            if (e.PropertyName != nameof(SelectedVehicle.Status))
                return;

            // The position is copied before the speed test, so a parked vehicle's marker still
            // follows its GPS fix.
            SelectedVehiclePosicaoGps = SelectedVehicle.Status.StatusSensorPosicao.Posicao;

            //Atualiza linhas no piso
            if (!(SelectedVehicle.Status.StatusSensorPosicao.Velocidade.Value > velocidadeMinima))
                return;

            // Reached only when speed > velocidadeMinima. The test above is written as a negation,
            // so a speed equal to the minimum, or NaN, returns before the heading changes.
            SelectedVehicleGpsHeading = SelectedVehicle.Status.StatusSensorPosicao.Heading;
            // The flag is true above three times the minimum. With velocidadeMinima 2, a speed of
            // 5 passes false and a speed of 7 passes true.
            MapaComponentMaquina.UpdateSelectedVehicleFloorLines(
                SelectedVehicle.Status.StatusSensorPosicao.Velocidade.Value > velocidadeMinima * 3);
        }
    }
}
