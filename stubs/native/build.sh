#!/usr/bin/env bash
# Builds the native stand-ins into stubs/native/bin with the machine's C compiler (see Makefile);
# installs the compiler and the -dev libraries when missing. The .NET build copies the libraries
# beside the assemblies that import them, so run this before `dotnet build`/`dotnet test`.
set -euo pipefail
cd "$(dirname "$0")"
if ! dpkg -s gcc make openssl libzip-dev libssl-dev >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq gcc make openssl libzip-dev libssl-dev >/dev/null
fi
make -s
