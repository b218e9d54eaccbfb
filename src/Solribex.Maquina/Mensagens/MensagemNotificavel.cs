using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Solribex.Maquina.Mensagens
{
    /// <summary>
    /// Base das mensagens que avisam (<see cref="INotifyPropertyChanged"/>) quando uma propriedade muda.
    /// </summary>
    public abstract class MensagemNotificavel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Guarda <paramref name="valor"/> em <paramref name="campo"/> e avisa a mudança de <paramref name="propriedade"/>, se o valor mudou.
        /// </summary>
        protected void Definir<T>(ref T campo, T valor, [CallerMemberName] string propriedade = null)
        {
            if (EqualityComparer<T>.Default.Equals(campo, valor))
                return;

            campo = valor;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propriedade));
        }
    }
}
