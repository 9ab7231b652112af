/*
 * Handles the user account life cycle on top of the shared database context: registration,
 * six-digit e-mail codes, account release, password reset, login and e-mail change. It also looks
 * up consumers, UCs and service records. Passwords are stored as one string: the Base64 salt, a
 * dot, then the Base64 PBKDF2 key. The same Hash method both creates that string and re-checks it.
 * A new user starts with AutenticacaoLiberada false, so Autenticar rejects them until
 * LiberarAutenticacao accepts a valid ConfirmacaoEmail code produced by GerarTokenEmail. Failed
 * lookups and checks throw Exception with a user-facing message instead of returning a status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using Aplicacao.Infra;
using Aplicacao.ModuloGeral;
using Dominio.Enums;
using Dominio.Infra;
using Dominio.ModuloGeral;
using Dominio.Usuarios;
using Dominio.Usuarios.View;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Aplicacao.Usuarios
{
    public class AplicUsuario : AplicBase, IAplicUsuario
    {
        /// <summary>
        /// Supplies the Smtp:Host, Smtp:Porta and Smtp:Remetente settings read when a code is
        /// e-mailed.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Only used to forward the two URL lookups at the end of the class.
        /// </summary>
        private readonly IAplicParamCrm _aplicParamCrm;

        public AplicUsuario(Contexto contexto, IConfiguration configuration, IAplicParamCrm aplicParamCrm) : base(contexto)
        {
            _configuration = configuration;
            _aplicParamCrm = aplicParamCrm;
        }

        /// <summary>
        /// Derives a 32-byte PBKDF2-SHA256 key with 100000 iterations. With no salt given it draws
        /// 16 random bytes, so hashing the same password twice gives different strings. A 16-byte
        /// salt encodes to 24 Base64 characters and the key to 44, and Base64 never uses '.', so
        /// the dot always separates the two parts.
        /// </summary>
        private static string Hash(string senha, byte[] sal = null)
        {
            sal ??= RandomNumberGenerator.GetBytes(16);
            return Convert.ToBase64String(sal) + "." + Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(senha, sal, 100000, HashAlgorithmName.SHA256, 32));
        }

        /// <summary>
        /// Splits the stored value at the dot to recover the salt, re-hashes the attempt with it
        /// and compares the whole strings. A null user short-circuits to false before Senha is
        /// read.
        /// </summary>
        private static bool SenhaConfere(Usuario usuario, string senha) => usuario != null && usuario.Senha == Hash(senha, Convert.FromBase64String(usuario.Senha.Split('.')[0]));

        /// <summary>
        /// A login matches either the e-mail or the inscrição column; when several rows match, the
        /// first one returned wins.
        /// </summary>
        private Usuario PorEmailOuInscricao(string login) => Db.Usuario.FirstOrDefault(u => u.Email == login || u.Inscricao == login) ?? throw new Exception("Usuário não encontrado.");

        /// <summary>
        /// A null email drops the e-mail condition, so the code and type alone pick the row. A code
        /// counts only while DataExpiracao is strictly later than now.
        /// </summary>
        private UsuarioToken TokenValido(string email, TipoToken tipo, string token) =>
            Db.UsuarioToken.FirstOrDefault(t => (email == null || t.Email == email) && t.Tipo == tipo && t.Token == token && t.DataExpiracao > DateTime.Now)
            ?? throw new Exception("Código inválido ou expirado.");

        /// <summary>
        /// Loads every user row; the elements are the Usuario entities themselves, typed as
        /// UsuarioView.
        /// </summary>
        public List<UsuarioView> RecuperarLista() => new List<UsuarioView>(Db.Usuario);

        public Guid Inserir(InserirUsuarioDTO dto)
        {
            // The inscrição must already belong to a Consumidor, whose Codigo is copied onto the
            // user.
            var consumidor = Db.Consumidor.FirstOrDefault(c => c.Inscricao == dto.Inscricao) ?? throw new Exception("Consumidor não encontrado para a inscrição informada.");
            // Uniqueness is checked by a separate query before the insert.
            if (Db.Usuario.Any(u => u.Email == dto.Email)) throw new Exception("E-mail já cadastrado.");
            // AutenticacaoLiberada stays at its default of false, so the account cannot log in
            // until its e-mail is confirmed.
            var usuario = new Usuario { Nome = dto.Nome, Email = dto.Email, Inscricao = dto.Inscricao, CodigoConsumidor = consumidor.Codigo, Senha = Hash(dto.Senha), DataCadastro = DateTime.Now };
            Salvar(usuario);
            // Read after Salvar, so any key it assigns is the one returned.
            return usuario.Id;
        }

        public TokenETipoDTO GerarTokenEmail(EmailDTO dto)
        {
            // GetInt32(1000000) yields 0 to 999999, and D6 left-pads with zeros, so 42 becomes
            // "000042".
            var token = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
            // The code is saved before sending, so the row exists even if the send then throws.
            // Earlier codes for the address are kept, and any unexpired one still validates.
            Salvar(new UsuarioToken { Email = dto.Email, Tipo = dto.Tipo, Token = token, DataExpiracao = DateTime.Now.AddMinutes(30) });
            // int.Parse throws if Smtp:Porta is missing or not a number.
            using var smtp = new SmtpClient(_configuration["Smtp:Host"], int.Parse(_configuration["Smtp:Porta"]));
            smtp.Send(_configuration["Smtp:Remetente"], dto.Email, "Código de verificação", $"Seu código de verificação é {token}. Ele vale por 30 minutos.");
            // The code itself is left out of the reply, so the caller only learns it from the
            // e-mail.
            return new TokenETipoDTO { Email = dto.Email, Tipo = dto.Tipo };
        }

        /// <summary>
        /// Throws when no unexpired code matches. The row is kept, so the same code passes again
        /// until it expires or RemoveTokenEmail deletes it.
        /// </summary>
        public void ValidarTokenEmail(TokenETipoDTO dto) => TokenValido(dto.Email, dto.Tipo, dto.Token);

        /// <summary>
        /// ExecuteDelete runs one DELETE in the database at once, bypassing tracked entities and
        /// Salvar. It removes matching rows whether or not they have expired.
        /// </summary>
        public void RemoveTokenEmail(TokenETipoDTO dto) => Db.UsuarioToken.Where(t => t.Email == dto.Email && t.Tipo == dto.Tipo && t.Token == dto.Token).ExecuteDelete();

        public void LiberarAutenticacao(string token)
        {
            // The code is looked up without an e-mail, and the e-mail stored with it picks the
            // user to release.
            var email = TokenValido(null, TipoToken.ConfirmacaoEmail, token).Email;
            // ExecuteUpdate writes straight to the database; if no user has that e-mail, nothing
            // changes and no error is raised.
            Db.Usuario.Where(u => u.Email == email).ExecuteUpdate(u => u.SetProperty(p => p.AutenticacaoLiberada, true));
        }

        /// <summary>
        /// Applies the same test as TokenValido to a reset code, but answers true or false instead
        /// of throwing.
        /// </summary>
        public bool ValidarCodigoRedefinicaoSenha(ValidarCodigoRedefinicaoSenhaDTO dto) =>
            Db.UsuarioToken.Any(t => t.Email == dto.Email && t.Tipo == TipoToken.RedefinicaoSenha && t.Token == dto.Codigo && t.DataExpiracao > DateTime.Now);

        public void RedefinirSenha(RedefinirSenhaDTO dto)
        {
            // Checked first, so an invalid or expired code throws before any password changes.
            TokenValido(dto.Email, TipoToken.RedefinicaoSenha, dto.Codigo);
            // The tracked user gets a fresh salt and hash, which the parameterless Salvar then
            // persists.
            PorEmailOuInscricao(dto.Email).Senha = Hash(dto.NovaSenha);
            Salvar();
        }

        public UsuarioView Autenticar(AutenticarDTO dto)
        {
            // Looked up without throwing, so an unknown login still reaches the log entry.
            var usuario = Db.Usuario.FirstOrDefault(u => u.Email == dto.Login || u.Inscricao == dto.Login);
            // An unknown login and a wrong password give the same message. The release check runs
            // only after SenhaConfere returned true, which implies usuario is not null.
            var erro = !SenhaConfere(usuario, dto.Senha) ? "Usuário ou senha inválidos." : !usuario.AutenticacaoLiberada ? "Autenticação não liberada: confirme o e-mail." : null;
            // Every attempt is logged before any throw, with a null user id when the login matched
            // nobody.
            SalvarLogConexao(usuario?.Id, TipoLogsConexao.Login, erro == null, null);
            return erro == null ? usuario : throw new Exception(erro);
        }

        /// <summary>
        /// Matches on e-mail and the release flag only; no password is checked.
        /// </summary>
        public UsuarioView AutenticarSocial(AutenticarSocialDTO dto) =>
            Db.Usuario.FirstOrDefault(u => u.Email == dto.Email && u.AutenticacaoLiberada) ?? throw new Exception("Usuário não encontrado ou autenticação não liberada.");

        public void AutenticarChatBot(AutenticarChatBotDTO dto)
        {
            // Passes only when the UC's CodigoConsumidor points at a Consumidor with the given
            // inscrição. For example, UC 500 owned by consumer 7 passes only with consumer 7's
            // inscrição.
            if (!Db.Uc.Any(u => u.Codigo == dto.CodigoUc && Db.Consumidor.Any(c => c.Codigo == u.CodigoConsumidor && c.Inscricao == dto.Inscricao)))
                throw new Exception("UC e inscrição não conferem.");
        }

        /// <summary>
        /// Also called by Autenticar, which passes a null CodigoUc.
        /// </summary>
        public void SalvarLogConexao(Guid? idUsuario, TipoLogsConexao tipo, bool sucesso, long? codigoUc) =>
            Salvar(new LogConexao { IdUsuario = idUsuario, Tipo = tipo, Sucesso = sucesso, CodigoUc = codigoUc, Data = DateTime.Now });

        public void AlterarEmail(AlterarEmailDTO dto)
        {
            // The current e-mail and password must match before anything changes.
            var usuario = Db.Usuario.FirstOrDefault(u => u.Email == dto.EmailAtual);
            if (!SenhaConfere(usuario, dto.Senha)) throw new Exception("Usuário ou senha inválidos.");
            // A new address equal to the current one finds the user itself and is rejected as
            // already registered.
            if (Db.Usuario.Any(u => u.Email == dto.NovoEmail)) throw new Exception("E-mail já cadastrado.");
            usuario.Email = dto.NovoEmail;
            Salvar();
        }

        /// <summary>
        /// True when an acceptance date is stored; an unknown login throws rather than returning
        /// false.
        /// </summary>
        public bool RecuperarAceitePoliticaPrivacidade(string emailInscricao) => PorEmailOuInscricao(emailInscricao).DataAceitePoliticaPrivacidade != null;

        public void AtualizarAceitePoliticaPrivacidade(AtualizarAceitePoliticaPrivacidadeDTO dto)
        {
            // Accepting stamps the current time. Declining clears the date, so
            // RecuperarAceitePoliticaPrivacidade then returns false.
            PorEmailOuInscricao(dto.EmailInscricao).DataAceitePoliticaPrivacidade = dto.Aceite ? DateTime.Now : null;
            Salvar();
        }

        public bool ExisteConsumidorPorInscricao(string inscricao) => Db.Consumidor.Any(c => c.Inscricao == inscricao);

        /// <summary>
        /// Returns the UCs of every consumer row whose inscrição matches, in no set order.
        /// </summary>
        public List<Uc> RecuperarUCsAdcionaisConsumidor(string inscricao) =>
            Db.Uc.Where(u => Db.Consumidor.Any(c => c.Codigo == u.CodigoConsumidor && c.Inscricao == inscricao)).ToList();

        /// <summary>
        /// Lists only top-level records, those with no CodigoAtendimentoPai. Each null filter is
        /// skipped, and both date bounds are inclusive. For example, a DataInicio of 1 March with
        /// no DataFim keeps everything opened from that moment on, newest first.
        /// </summary>
        public List<Atendimento> RecuperarServicosSolicitados(RecuperarServicosSolicitadosDTO dto) => Db.Atendimento.Where(a => a.CodigoAtendimentoPai == null
                && (dto.CodigoUc == null || a.CodigoUc == dto.CodigoUc) && (dto.CodigoConsumidor == null || a.CodigoConsumidor == dto.CodigoConsumidor)
                && (dto.DataInicio == null || a.DataAbertura >= dto.DataInicio) && (dto.DataFim == null || a.DataAbertura <= dto.DataFim))
            .OrderByDescending(a => a.DataAbertura).ToList();

        /// <summary>
        /// Returns the children of one record as linked by CodigoAtendimentoPai, in no set order.
        /// </summary>
        public List<Atendimento> RecuperarAtendimentosFilho(int atendimentoPai) => Db.Atendimento.Where(a => a.CodigoAtendimentoPai == atendimentoPai).ToList();

        public string RecuperarUrlEntendaSuaConta() => _aplicParamCrm.RecuperarUrlEntendaSuaConta();

        public string RecuperarUrlPoliticasPrivacidade() => _aplicParamCrm.RecuperarUrlPoliticaPrivacidade();
    }
}
