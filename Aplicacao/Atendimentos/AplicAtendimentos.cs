using System.Linq;
using Aplicacao.Infra;
using Dominio.Atendimentos.NiveisDeTensao;
using Dominio.ModuloGeral;
using Microsoft.EntityFrameworkCore;
using Seldavio.NetCore.Repositorio.Base.Contextos;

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

    public class AplicCrmNivelDeTensao : AplicBase, IAplicCrmNivelDeTensao
    {
        public AplicCrmNivelDeTensao(Contexto contexto) : base(contexto) { }

        public void Inserir(InserirCrmNivelDeTensaoDTO dto) => Inserir<CrmNivelDeTensao>(dto);
    }

    public class AplicCrm2Via : AplicBase, IAplicCrm2Via
    {
        public AplicCrm2Via(Contexto contexto) : base(contexto) { }

        public int Inserir(InserirCrm2ViaDTO dto) => Inserir<Crm2Via>(dto).Codigo;

        public void Remover(int id) => Db.Crm2Via.Where(c => c.Codigo == id).ExecuteDelete();
    }

    public class AplicCrmLogsImpressao : AplicBase, IAplicCrmLogsImpressao
    {
        public AplicCrmLogsImpressao(Contexto contexto) : base(contexto) { }

        public int Inserir(InserirCrmLogsImpressaoDTO dto) => Inserir<CrmLogsImpressao>(dto).Codigo;
    }
}
