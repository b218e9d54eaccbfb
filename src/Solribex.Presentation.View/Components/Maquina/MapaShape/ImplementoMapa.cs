using System.Collections.Generic;
using System.Linq;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;

namespace Solribex.Presentation.View.Components.Maquina.MapaShape
{
    /// <summary>
    /// An implement drawn behind the selected vehicle: its controller, its scale and whether each section applies.
    /// </summary>
    public class ImplementoMapa
    {
        internal readonly List<bool> SecoesLista;

        internal ImplementoMapa(Controlador controlador, float escala)
        {
            Controlador = controlador;
            Escala = escala;
            SecoesLista = controlador.Secoes.Select(s => s.Status).ToList();
        }

        public Controlador Controlador { get; }

        public float Escala { get; }

        /// <summary>
        /// Status of each section: true while it applies.
        /// </summary>
        public IReadOnlyList<bool> Secoes => SecoesLista;
    }
}
