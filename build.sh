#!/bin/sh
# Builds the program, its stand-ins and the tests; "./build.sh test" then runs the tests under
# mono (in Xvfb), from the tests' output folder, which acts as the install folder.
set -e
cd "$(dirname "$0")"
dotnet build tests/Quatevia.Tests/Quatevia.Tests.csproj -c Release -nologo -v q
if [ "$1" = test ]; then
    cd tests/Quatevia.Tests/bin/Release/net48
    MONO_IOMAP=all timeout 1200 xvfb-run -a mono xunit.console.exe Quatevia.Tests.dll -noappdomain -parallel none
fi
