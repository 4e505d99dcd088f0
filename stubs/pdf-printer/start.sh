#!/usr/bin/env bash
# Stand-in for a printer: starts CUPS when it is not running and adds a CUPS PDF queue as the
# default printer when there is none, and a second one, PDF2, to pick in Printer Settings. Printed
# pages land as PDF files in $HOME/PDF.
set -e
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
  mkdir -p /run/cups
  /usr/sbin/cupsd
  for i in $(seq 1 20); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done
fi
if ! lpstat -d 2>/dev/null | grep -q "destination:"; then
  lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
  lpadmin -d PDF
fi
if ! lpstat -v PDF2 >/dev/null 2>&1; then
  lpadmin -p PDF2 -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
fi
lpstat -d
