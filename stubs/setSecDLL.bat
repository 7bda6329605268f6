#!/bin/sh
# Stand-in for the Windows command interpreter running setSecDLL.bat: it runs none of the
# batch's commands, but writes those it would run (all but @echo off and rem lines) to setSecDLL.log.
tr -d '\r' < setSecDLL.bat | grep -viE '^(@echo off|rem( |$))' > setSecDLL.log
