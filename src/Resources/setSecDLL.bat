@echo off
rem Lets the web server (run as NETWORK SERVICE) run its executable and load the web applications' DLLs.
icacls %CASSINI% /grant *S-1-5-20:RX
icacls %WEBAPP% /grant *S-1-5-20:(OI)(CI)RX
icacls %MYPHONE% /grant *S-1-5-20:(OI)(CI)RX
icacls %IVR% /grant *S-1-5-20:(OI)(CI)RX
