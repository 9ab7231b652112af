/*
 * Looks up a UseSistemas row by Codigo through the shared context, cast to ContextoBanco; First
 * throws InvalidOperationException when no row has that code.
 */
using System.Linq;
using Dominio.ModuloGeral;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Repositorio
{
    public class RepUseSistemas : IRepUseSistemas
    {
        private readonly ContextoBanco _contexto;
        public RepUseSistemas(Contexto contexto) => _contexto = (ContextoBanco)contexto;

        public UseSistemas RecuperarPorCodigo(int codigo) => _contexto.UseSistemas.First(s => s.Codigo == codigo);
    }

    public class RepTeste { }
}
