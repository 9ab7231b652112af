/*
 * Stores 1 under CodigoTenant in DadosConexaoBase; Startup.Configure calls it on every start.
 */
using Seldavio.NetCore.Infra.Base;

namespace Api
{
    public class DesenvConfig
    {
        public static void Configure()
        {
            DadosConexaoBase.Adicionar("CodigoTenant", 1);
        }
    }
}
