/*
 * Holds the connection-log type and the version numbers. The version fields are const, so
 * referencing assemblies copy their values at compile time.
 */
namespace Dominio.Infra
{
    public enum TipoLogsConexao { Login = 1, UcsAdicionaisPagtoGeral }

    public class ServTeste { }
}

namespace Infra
{
    public static class VersaoSistema
    {
        public const int VERSAO_APLICACAO = 1;
        public const int VERSAO_RELEASE = 0;
        public const int VERSAO_BUILD = 0;
        public const int VERSAO_BANCO = 1;
    }
}
