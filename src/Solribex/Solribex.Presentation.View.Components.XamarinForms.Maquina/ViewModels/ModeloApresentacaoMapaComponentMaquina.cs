using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    /// <summary>
    /// Modelo de Apresentacao Mapa Component Maquina
    /// </summary>
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<(SinglePrecisionScreenFactory, ImageFactory), Void>
    {
    }
}
