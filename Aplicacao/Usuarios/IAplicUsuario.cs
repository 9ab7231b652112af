/*
 * Declares the request shapes for user creation and for the password, social and chat-bot logins.
 * It also declares the IAplicUsuario contract, which AplicUsuario implements over UsuarioView
 * lists keyed by Guid. AplicUsuario carries out each operation and signals failures by throwing.
 */
using System;
using System.Collections.Generic;
using Dominio.Infra;
using Dominio.ModuloGeral;
using Dominio.Usuarios;
using Dominio.Usuarios.View;
using Seldavio.NetCore.Domain.Base.Interfaces;

namespace Aplicacao.Usuarios
{
    /// <summary>
    /// The Inscricao must match an existing Consumidor; Senha arrives in plain text and is hashed
    /// on insert.
    /// </summary>
    public class InserirUsuarioDTO
    {
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Inscricao { get; set; }
        public string Senha { get; set; }
    }

    public class AutenticarDTO
    {
        /// <summary>
        /// Compared against both the e-mail and the inscrição of each user.
        /// </summary>
        public string Login { get; set; }
        public string Senha { get; set; }
    }

    public class AutenticarSocialDTO
    {
        /// <summary>
        /// The only field a social login sends; the account must already exist and be released.
        /// </summary>
        public string Email { get; set; }
    }

    public class AutenticarChatBotDTO
    {
        /// <summary>
        /// Must belong, through its consumer, to the given Inscricao, or the check throws.
        /// </summary>
        public long CodigoUc { get; set; }
        public string Inscricao { get; set; }
    }

    public interface IAplicUsuario : IAplicListaGuidBase<UsuarioView>
    {
        Guid Inserir(InserirUsuarioDTO dto);
        List<Atendimento> RecuperarServicosSolicitados(RecuperarServicosSolicitadosDTO dto);
        List<Uc> RecuperarUCsAdcionaisConsumidor(string inscricao);
        List<Atendimento> RecuperarAtendimentosFilho(int atendimentoPai);
        string RecuperarUrlEntendaSuaConta();
        string RecuperarUrlPoliticasPrivacidade();
        void RedefinirSenha(RedefinirSenhaDTO dto);
        TokenETipoDTO GerarTokenEmail(EmailDTO dto);
        void ValidarTokenEmail(TokenETipoDTO dto);
        void RemoveTokenEmail(TokenETipoDTO dto);
        void LiberarAutenticacao(string token);
        bool RecuperarAceitePoliticaPrivacidade(string emailInscricao);
        void AtualizarAceitePoliticaPrivacidade(AtualizarAceitePoliticaPrivacidadeDTO dto);
        void SalvarLogConexao(Guid? idUsuario, TipoLogsConexao tipo, bool sucesso, long? codigoUc);
        void AlterarEmail(AlterarEmailDTO dto);
        bool ExisteConsumidorPorInscricao(string inscricao);
        bool ValidarCodigoRedefinicaoSenha(ValidarCodigoRedefinicaoSenhaDTO dto);
        /// <summary>
        /// Returns the stored user on success; throws for bad credentials or an unconfirmed e-mail.
        /// </summary>
        UsuarioView Autenticar(AutenticarDTO dto);
        UsuarioView AutenticarSocial(AutenticarSocialDTO dto);
        void AutenticarChatBot(AutenticarChatBotDTO dto);
    }
}
