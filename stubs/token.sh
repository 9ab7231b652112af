#!/usr/bin/env bash
# Stand-in for the sign-in service: prints a bearer token, an HS256 JWT signed with Jwt:Chave of src/appsettings.json, valid one hour.
cd "$(dirname "$0")/.."
chave=$(sed -n 's/.*"Chave": *"\([^"]*\)".*/\1/p' src/appsettings.json)
b64() { openssl base64 -A | tr '+/' '-_' | tr -d '='; }
cabecalho=$(printf '{"alg":"HS256","typ":"JWT"}' | b64)
corpo=$(printf '{"sub":"%s","exp":%d}' "${1:-usuario}" $(($(date +%s) + 3600)) | b64)
echo "$cabecalho.$corpo.$(printf '%s.%s' "$cabecalho" "$corpo" | openssl dgst -sha256 -hmac "$chave" -binary | b64)"
