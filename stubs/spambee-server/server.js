// Stand-in for the SpamBee service (not the real one), written from the add-in's calls: reports, phishing list, push, version.
// Data (folder SPAMBEE_DATA, default data/ beside this file): phishing.txt (read again whenever it changes) and latest.json.
// A reset is the last change of phishing.txt before this process started: the list is served with ids and times from
// then on, so an add-in whose reset time is older gets 204 from the updates request and downloads the whole database again.
const fs = require('fs');
const http = require('http');
const path = require('path');
const crypto = require('crypto');
const { Server } = require('socket.io');
const XXH = require('xxhashjs');

const port = Number(process.env.PORT) || 5080;
const dataDir = process.env.SPAMBEE_DATA || path.join(__dirname, 'data');
const listFile = path.join(dataDir, 'phishing.txt');
const resetTime = fs.existsSync(listFile) ? Math.floor(fs.statSync(listFile).mtimeMs) : Date.now();
let lastTime = resetTime;
let nextId = 1;
let entries = new Map(); // line key -> { link, full, id, time }
const log = []; // every record served since the start, in time order

const hash = (s) => XXH.h32(s, 0).toNumber();
const record = (e, action, time) => ({ url: hash(e.link), id: e.id, action, time });

function canon(s) {
  const m = /^(?:https?:\/\/)?([^/?#]*)(.*)$/i.exec(s.trim());
  return m[1].toLowerCase().replace(/^www\./, '') + (m[2] || '/');
}

function readList() {
  const list = new Map();
  const text = fs.existsSync(listFile) ? fs.readFileSync(listFile, 'utf8') : '';
  for (const line of text.split(/\r?\n/)) {
    const words = line.replace(/#.*/, '').trim().split(/\s+/).filter(Boolean).map(canon);
    if (words.length) list.set(words.join(' '), { link: words[0], full: words.slice(1) });
  }
  return list;
}

function reloadList(time = lastTime = Math.max(Date.now(), lastTime + 1)) {
  const list = readList();
  const changes = [];
  for (const [key, e] of entries) {
    if (list.has(key)) continue;
    entries.delete(key);
    changes.push(record(e, '0', time));
    console.log(`list removed ${key}`);
  }
  for (const [key, e] of list) {
    if (entries.has(key)) continue;
    entries.set(key, Object.assign(e, { id: nextId++, time }));
    changes.push(record(e, '1', time));
    console.log(`list added ${key}`);
  }
  log.push(...changes);
  return changes;
}

// Same walk as the add-in's CheckHostPathCombination: the first canonical link on the list decides.
function isPhishing(link) {
  let url;
  try { url = new URL(link); } catch { return false; }
  const p = url.port ? ':' + url.port : '';
  const segs = url.pathname.split('/');
  if (segs[0] === '') segs.shift();
  if (segs.length && segs[segs.length - 1] === '') segs.pop();
  const paths = ['/' + segs.join('/') + (segs.length && url.pathname.endsWith('/') ? '/' : '')];
  for (let k = Math.min(segs.length - 1, 3); k >= 0; k--) paths.push('/' + segs.slice(0, k).join('/') + (k ? '/' : ''));
  const fullLink = url.hostname.replace(/^www\./, '') + p + url.pathname + url.search;
  let labels = url.hostname.split('.');
  const ip = /^[\d.]+$|^\[/.test(url.hostname);
  while (labels.length > 1) {
    const h = labels.join('.') + p;
    const tries = (url.search ? [h + url.pathname + url.search] : []).concat(paths.map((q) => h + q));
    for (const t of tries) {
      const e = [...entries.values()].find((x) => x.link === t);
      if (e) return !e.full.length || e.full.includes(fullLink);
    }
    if (ip) break;
    labels = labels.length > 5 ? labels.slice(-5) : labels.slice(1);
  }
  return false;
}

function linksOf(eml) {
  if (!/https?:\/\//i.test(eml) && /^[A-Za-z0-9+/=\s]+$/.test(eml)) eml = Buffer.from(eml, 'base64').toString('utf8');
  let text = !/quoted-printable/i.test(eml) ? eml
    : eml.replace(/=\r?\n/g, '').replace(/=([0-9A-F]{2})/g, (m, h) => String.fromCharCode(parseInt(h, 16)));
  const b64 = /Content-Transfer-Encoding:\s*base64[^]*?\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)/gi;
  for (let m; (m = b64.exec(eml));) text += '\n' + Buffer.from(m[1], 'base64').toString('utf8');
  return (text.match(/https?:\/\/[^\s"'<>()]+/gi) || []).map((u) => {
    u = u.replace(/&amp;/g, '&');
    const safe = /^https:\/\/[^/]*?\.safelinks\.protection\.outlook\.com\/\?url=([^&]*)/i.exec(u);
    try { return safe ? decodeURIComponent(safe[1]) : u; } catch { return u; }
  });
}

function send(res, status, body, type = 'application/json') {
  res.writeHead(status, body === undefined ? {} : { 'Content-Type': type });
  res.end(body === undefined ? undefined : typeof body === 'string' ? body : JSON.stringify(body));
}

const xml = (s) => String(s).replace(/&/g, '&amp;').replace(/"/g, '&quot;').replace(/</g, '&lt;');
const num = (s) => Number(String(s || '').replace(',', '.')) || 0;
const parse = (s) => { try { return JSON.parse(s); } catch { return null; } };

function handle(req, res, body) {
  const url = new URL(req.url, 'http://localhost');
  const route = req.method + ' ' + url.pathname;
  if (route === 'GET /spambee/stopphishing/database') {
    const records = [...entries.values()].map((e) => record(e, '1', e.time));
    console.log(`database ${records.length} records`);
    return send(res, 200, records);
  }
  if (route === 'GET /spambee/stopphishing/updates') {
    const since = num(url.searchParams.get('since'));
    if (num(url.searchParams.get('reset')) < resetTime) {
      console.log(`updates since ${since}: 204, list reset at ${resetTime}`);
      return send(res, 204);
    }
    const records = log.filter((r) => r.time > since);
    console.log(`updates since ${since}: ${records.length} records`);
    return send(res, 200, records);
  }
  if (route === 'GET /spambee/verifyphishing') {
    const asked = num(url.searchParams.get('hash32_gsb_base'));
    const hostname = [...entries.values()].filter((e) => hash(e.link) === asked).map((e) => {
      const found = { hash32_hostname: hash(e.link.split('/')[0].split(':')[0]) };
      if (e.full.length) found.hash32_url = e.full.map(hash);
      return found;
    });
    console.log(`verify ${asked}: ${hostname.length} entries`);
    return send(res, 200, { hostname });
  }
  if (route === 'POST /spambee/report') {
    const report = parse(body);
    if (!report || !report.eml) return send(res, 400, { error: 'eml missing' });
    const uid = crypto.randomUUID();
    console.log(`report ${uid} from ${report.sender}: ${report.subject}`);
    if (report.feedbackRequested === true || report.feedbackRequested === 'true') {
      setTimeout(() => {
        const status = linksOf(String(report.eml)).some(isPhishing) ? 'phishing' : 'spam';
        console.log(`reportstatus ${uid} ${status}`);
        io.emit('reportstatus', { uid, status });
      }, 1500);
    }
    return send(res, 202, { uid });
  }
  if (route === 'POST /spambee/falsepositive') {
    console.log(`falsepositive ${((parse(body) || {}).phishingLinks || []).join(' ')}`);
    return send(res, 200, {});
  }
  if (route === 'POST /spambee/exception') {
    const error = parse(body);
    const m = /"errorMessage":"(.*?)","exceptionMessage"/.exec(body);
    console.log(`exception ${error ? error.errorMessage : m ? m[1] : body.slice(0, 200)}`);
    return send(res, 200, {});
  }
  if (route === 'GET /spambee/latest.xml') {
    const latest = JSON.parse(fs.readFileSync(path.join(dataDir, 'latest.json'), 'utf8'));
    return send(res, 200, `<latest><version value="${xml(latest.version)}"/><url value="${xml(latest.url)}"/></latest>`, 'application/xml');
  }
  send(res, 404, { error: 'not found' });
}

const server = http.createServer((req, res) => {
  const chunks = [];
  req.on('data', (c) => chunks.push(c));
  req.on('end', () => {
    try { handle(req, res, Buffer.concat(chunks).toString('utf8')); } catch (e) { console.log(`error ${e.message}`); send(res, 500, { error: e.message }); }
  });
});
const io = new Server(server, { path: '/spambee/sync/v4', allowEIO3: true });
io.on('connection', (socket) => {
  console.log(`socket connected ${socket.id}`);
  socket.on('disconnect', () => console.log(`socket disconnected ${socket.id}`));
});

reloadList(resetTime);
fs.watchFile(listFile, { interval: 300 }, () => {
  const changes = reloadList();
  if (!changes.length) return;
  io.emit('updates', changes);
  console.log(`updates pushed: ${changes.length} records to ${io.engine.clientsCount} clients`);
});
server.listen(port, '127.0.0.1', () => console.log(`SpamBee stand-in on http://127.0.0.1:${port}, ${entries.size} links, reset at ${resetTime}`));
