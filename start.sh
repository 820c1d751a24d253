#!/usr/bin/env bash
# 启动前置机替身与交易复核程序：./start.sh 操作员号 [check|group] [normal|cme]
set -euo pipefail
cd "$(dirname "$0")"
opno=${1:?用法：./start.sh 操作员号 [check|group] [normal|cme]}
form=${2:-check}
mode=${3:-normal}
port=${PORT:-9100}
dotnet build -c Release -v q -nologo src/CheckTrans.csproj >/dev/null
dotnet build -c Release -v q -nologo stubs/FrontServer/FrontServer.csproj >/dev/null
bin=src/bin/Release/net48
# 存管模式与前置机端口是程序设置（CheckTrans.exe.config）里的 IsCme 与 ServerPort
sed -i -e "s|key=\"IsCme\" value=\"[a-z]*\"|key=\"IsCme\" value=\"$([ "$mode" = cme ] && echo true || echo false)\"|" \
       -e "s|key=\"ServerPort\" value=\"[0-9]*\"|key=\"ServerPort\" value=\"$port\"|" $bin/CheckTrans.exe.config
mono stubs/FrontServer/bin/Release/net48/FrontServer.exe "$port" stubs/FrontServer/example-data.txt src/Data/Layouts.txt &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
args=("$opno")
[ "$form" = group ] && args+=(group)
if [ -n "${DISPLAY:-}" ]; then
  MONO_IOMAP=all mono $bin/CheckTrans.exe "${args[@]}"
else
  MONO_IOMAP=all xvfb-run -a mono $bin/CheckTrans.exe "${args[@]}"
fi
