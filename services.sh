# Sourced by run-tests.sh and start-agent.sh: starts, in the work folder $W, what the program needs
# around it here: Xvfb (DISPLAY), a private CUPS with the cups-pdf queue "PDF" (CUPS_SERVER, output
# in $W/pdf), the OData stand-in over HTTPS with a self-signed localhost certificate trusted for
# Mono (ODATA_URL, ODATA_THUMBPRINT, ODATA_ROOT), and the xdg-open and xdg-email stand-ins first on
# PATH (XDG_OPEN_LOG, XDG_EMAIL_LOG, XDG_EMAIL_OUTBOX). Every background PID goes into PIDS; the caller kills them on exit.
# Xvfb runs with -noreset: otherwise it resets when its last client quits and refuses the next agent for a moment.
HERE=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
PIDS=()

Xvfb -displayfd 3 -screen 0 1280x1024x24 -nolisten tcp -noreset 3>"$W/display" 2>/dev/null & PIDS+=($!)
for i in $(seq 100); do [ -s "$W/display" ] && break; sleep 0.1; done
export DISPLAY=":$(head -1 "$W/display")"

cat > "$W/cupsd.conf" <<C
Listen $W/cups.sock
Browsing No
WebInterface No
<Location />
  Order allow,deny
  Allow all
</Location>
<Policy default>
  <Limit All>
    Order deny,allow
  </Limit>
</Policy>
C
export CUPS_SERVER="$W/cups.sock"
mkdir -p /run/cups "$W/pdf"
chmod 777 "$W/pdf"
sed -i "s|^Out .*|Out $W/pdf|" /etc/cups/cups-pdf.conf
/usr/sbin/cupsd -f -c "$W/cupsd.conf" & PIDS+=($!)
for i in $(seq 100); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.1; done
lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
lpadmin -d PDF
export CUPS_PDF_OUT="$W/pdf"

openssl req -x509 -newkey rsa:2048 -nodes -days 2 -subj "/CN=localhost/O=stand-in $(date +%s%N)" \
  -addext "subjectAltName=DNS:localhost" -keyout "$W/key.pem" -out "$W/cert.pem" 2>/dev/null
cert-sync --user "$W/cert.pem" >/dev/null
export ODATA_THUMBPRINT=$(openssl x509 -in "$W/cert.pem" -noout -fingerprint -sha1 | cut -d= -f2 | tr -d :)
export ODATA_ROOT="$W/odata"
mkdir -p "$ODATA_ROOT/files" "$ODATA_ROOT/macros" "$ODATA_ROOT/checkedout"
python3 "$HERE/stubs/ODataServer/odata_server.py" "$W/cert.pem" "$W/key.pem" "$ODATA_ROOT" > "$W/port" & PIDS+=($!)
for i in $(seq 100); do [ -s "$W/port" ] && break; sleep 0.1; done
export ODATA_URL="https://localhost:$(head -1 "$W/port")"

mkdir -p "$W/bin" && cp "$HERE/stubs/xdg-open" "$HERE/stubs/xdg-email" "$W/bin/"
export PATH="$W/bin:$PATH" XDG_OPEN_LOG="$W/xdg-open.log" XDG_EMAIL_LOG="$W/xdg-email.log" XDG_EMAIL_OUTBOX="$W/outbox-email"
export OUTLOOK_STANDIN_OUTBOX="$W/outbox"
