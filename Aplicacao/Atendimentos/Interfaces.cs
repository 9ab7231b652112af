using Dominio.Atendimentos.NiveisDeTensao;

namespace Aplicacao.Atendimentos
{
    public interface IAplicCrmNivelDeTensao
    {
        void Inserir(InserirCrmNivelDeTensaoDTO dto);
    }

    public interface IAplicCrm2Via
    {
        int Inserir(InserirCrm2ViaDTO dto);
        void Remover(int id);
    }

    public interface IAplicCrmLogsImpressao
    {
        int Inserir(InserirCrmLogsImpressaoDTO dto);
    }
}
