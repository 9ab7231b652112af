-- The settings that the jobs read, with placeholder values: load once into the database that ConnectionStrings:BANCOE2 names.
insert into "ParamCrm" ("UrlPoliticaPrivacidade", "UrlEntendaSuaConta", "MsgFaltaDeEnergia", "ExibirMsgFaltaDeEnergia", "MsgRemocaoPostesAv", "ExibirMsgRemocaoPostesAv",
  "UrlFlexpag", "ChavePix", "DiasAutoLeitura", "UrlFacebook", "UrlInstagram", "UrlYoutube", "UrlTwitter")
values ('http://localhost/privacidade', 'http://localhost/conta', 'Falta de energia na região', true, 'Remoção de postes', false,
  'http://localhost/flexpag', 'pix@localhost', 5, 'http://localhost/facebook', 'http://localhost/instagram', 'http://localhost/youtube', 'http://localhost/twitter');
insert into "UseEmpresas" ("CodigoFebraban", "Nome", "Cnpj", "Telefone", "Email", "Endereco", "Cidade", "Site")
values ('0000', 'Distribuidora', '00000000000000', '0800 000 0000', 'atendimento@localhost', 'Rua Principal, 1', 'Cidade', 'http://localhost');
insert into "UseSistemas" ("Codigo", "Nome", "UrlApi", "UrlIntegracaoDocs", "HashIntegracaoDocs", "AutenticacaoExternaAgencia", "TokenExterno")
values (530, 'Back end', 'http://127.0.0.1:5000', '/tmp/backend_docs', 'hash', 'agencia', 'externo');
insert into "TarifasIlpParam" ("CodigoRegiao", "Mensagem", "GerarServico", "Valor") values (1, 'Iluminação pública da região 1', true, 10);
insert into "Tarifa" ("Classe", "ValorKwh", "AliquotaImpostos") values (1, 0.8, 0.25);
