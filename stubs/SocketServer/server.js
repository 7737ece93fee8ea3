// Stand-in for the socket.io server that pushes CRMNotification to AppCRM (setting SocketURL). Start: npm install && node server.js
const http = require('http');
const { Server } = require('socket.io');

const httpServer = http.createServer((req, res) => {
  if (req.method !== 'POST' || req.url !== '/notify') {
    res.writeHead(404).end();
    return;
  }
  let body = '';
  req.on('data', chunk => { body += chunk; });
  req.on('end', () => {
    const f = new URLSearchParams(body);
    const room = f.get('com_id') || '';
    const reached = io.sockets.adapter.rooms.get(room)?.size || 0;
    io.to(room).emit('CRMNotification', f.get('content') || '', f.get('customerName') || '', Number(f.get('customerId')) || 0,
      f.get('groupName') || '', f.get('link') || '', Number(f.get('type')) || 0, f.get('phone') || '');
    res.writeHead(200, { 'Content-Type': 'application/json' }).end(JSON.stringify({ reached }));
  });
});

const io = new Server(httpServer);
io.on('connection', socket => {
  // A connection joins its company's room; the program sends (userId, companyId, appName).
  socket.on('LoginSuccess', (userId, companyId, appName) => socket.join(String(companyId)));
  // Sent right after LoginSuccess on every connect: accepted, and it stops nothing.
  socket.on('UserDisconnect', userId => {});
});

httpServer.listen(5081, '127.0.0.1', () => console.log('socket server on http://127.0.0.1:5081'));
