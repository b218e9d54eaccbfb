// The example does the host's part: it creates the real controls and presentation models, hands them values as
// a Xamarin.Forms page would, and prints what the components now hold.
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Exemplo;

ExemploControles.Executar();
ExemploMapa.Executar();
ExemploGeometria.Executar();
ExemploBarraDeLuz.Executar();
ExemploModeloMapa.Executar();
