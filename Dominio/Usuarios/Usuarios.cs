/*
 * User records and the requests of the account flows. UsuarioView is the outward shape, while
 * Usuario adds the password hash and is the type stored in the database. A Usuario can therefore
 * be returned wherever a UsuarioView is expected. UsuarioToken rows hold the e-mailed codes,
 * matched by e-mail, type and code together. LogConexao rows record each login attempt.
 */
using System;
using System.Runtime.Serialization;
using Dominio.Enums;
using Dominio.Infra;

namespace Dominio.Usuarios.View
{
    public class UsuarioView
    {
        public Guid Id { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Inscricao { get; set; }
        public int CodigoConsumidor { get; set; }
        /// <summary>
        /// False for new accounts until a confirmation code releases them; both the password login
        /// and the social login require it to be true.
        /// </summary>
        public bool AutenticacaoLiberada { get; set; }
        public DateTime? DataAceitePoliticaPrivacidade { get; set; }
        public DateTime DataCadastro { get; set; }
    }
}

namespace Dominio.Usuarios
{
    public class Usuario : View.UsuarioView
    {
        /// <summary>
        /// Holds the Base64 salt and key joined by a dot, as built by AplicUsuario.Hash;
        /// serializers that honour data-contract attributes leave it out.
        /// </summary>
        [IgnoreDataMember]
        public string Senha { get; set; }
    }

    public class UsuarioToken
    {
        public int Codigo { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// A six-digit string padded with zeros and compared as text, so "012345" and "12345"
        /// differ.
        /// </summary>
        public string Token { get; set; }
        public TipoToken Tipo { get; set; }
        /// <summary>
        /// Set 30 minutes after creation; a code counts only while this is strictly later than now.
        /// </summary>
        public DateTime DataExpiracao { get; set; }
    }

    public class LogConexao
    {
        public int Codigo { get; set; }
        /// <summary>
        /// Null when a login matched no user.
        /// </summary>
        public Guid? IdUsuario { get; set; }
        public TipoLogsConexao Tipo { get; set; }
        public bool Sucesso { get; set; }
        public long? CodigoUc { get; set; }
        public DateTime Data { get; set; }
    }

    public class EmailDTO
    {
        public string Email { get; set; }
        public TipoToken Tipo { get; set; }
    }

    public class TokenDTO
    {
        public string Token { get; set; }
    }

    public class TokenETipoDTO : EmailDTO
    {
        /// <summary>
        /// Left null in the reply of GerarTokenEmail; it must be filled in when validating or
        /// removing a code.
        /// </summary>
        public string Token { get; set; }
    }

    public class ValidarCodigoRedefinicaoSenhaDTO
    {
        public string Email { get; set; }
        public string Codigo { get; set; }
    }

    public class RedefinirSenhaDTO : ValidarCodigoRedefinicaoSenhaDTO
    {
        /// <summary>
        /// Shares Email and Codigo with the validation request, so the same code is checked again
        /// before the password changes.
        /// </summary>
        public string NovaSenha { get; set; }
    }

    public class AlterarEmailDTO
    {
        public string EmailAtual { get; set; }
        public string Senha { get; set; }
        public string NovoEmail { get; set; }
    }

    public class AtualizarAceitePoliticaPrivacidadeDTO
    {
        public string EmailInscricao { get; set; }
        /// <summary>
        /// False clears the stored acceptance date instead of recording a refusal.
        /// </summary>
        public bool Aceite { get; set; }
    }

    public class SalvarLogConexao2ViaRapidaDTO
    {
        public long? CodigoUc { get; set; }
    }
}
