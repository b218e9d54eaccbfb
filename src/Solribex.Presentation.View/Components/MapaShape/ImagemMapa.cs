using System.Collections.Generic;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Presentation.View.Components.MapaShape
{
    /// <summary>
    /// An image (a flag, for instance) drawn at each of its positions on the map.
    /// </summary>
    public class ImagemMapa
    {
        internal readonly List<Position2D> PosicoesLista = new List<Position2D>();

        internal ImagemMapa(string nome)
        {
            Nome = nome;
        }

        public string Nome { get; }

        public IReadOnlyList<Position2D> Posicoes => PosicoesLista;

        public bool Visivel { get; internal set; } = true;
    }
}
