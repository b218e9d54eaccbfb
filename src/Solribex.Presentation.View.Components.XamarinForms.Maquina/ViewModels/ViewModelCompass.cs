/*
 * Declares an internal ViewModelCompass class in the view-model namespace, with no members.
 */
namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    class ViewModelCompass
    {

    }
}
