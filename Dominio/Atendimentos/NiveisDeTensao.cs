/*
 * Holds the CrmNivelDeTensao record and the insert shapes for it, for Crm2Via and for print-log
 * entries. The insert shapes leave out Codigo and Data, which the record supplies itself.
 */
using System;

namespace Dominio.Atendimentos.NiveisDeTensao
{
    public class CrmNivelDeTensao
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public string Descricao { get; set; }
        /// <summary>
        /// The initializer stamps the time the object is built; rows loaded from the database get
        /// their stored value instead.
        /// </summary>
        public DateTime Data { get; set; } = DateTime.Now;
    }

    public class InserirCrmNivelDeTensaoDTO
    {
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public string Descricao { get; set; }
    }

    public class InserirCrm2ViaDTO
    {
        public long CodigoUc { get; set; }
        public int CodigoFatura { get; set; }
    }

    public class InserirCrmLogsImpressaoDTO
    {
        public long CodigoUc { get; set; }
        /// <summary>
        /// Nullable, so a print entry need not name an invoice.
        /// </summary>
        public int? CodigoFatura { get; set; }
        public string Documento { get; set; }
    }
}
