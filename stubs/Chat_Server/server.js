// Stand-in for the course group chat server that Chat_section_control reaches over socket.io at the
// chat tile's socket_url: rooms named by the group id, their messages and their one pinned message,
// kept in memory while it runs, on 127.0.0.1:3000.
const http = require("http");
const { Server } = require("socket.io");

const PORT = 3000;

/** The client asks for older messages once it shows more than 19, so a page holds 20. */
const PAGE_SIZE = 20;

/** Room id (text) -> { messages: [Root] }, oldest first. A Root is { id, group_id, created, message }. */
const rooms = new Map();

/** The last message id given out; ids are numbers, unique across rooms. */
let last_id = 0;

/** Reads an event's argument: the client sends most of them as JSON text, the messages as objects. */
function read(arg) {
  if (typeof arg === "string") {
    try { return JSON.parse(arg); } catch { return {}; }
  }
  return arg || {};
}

/** The room with this id, made empty the first time it is named. */
function room_of(room_id) {
  const key = String(room_id);
  if (!rooms.has(key)) rooms.set(key, { messages: [] });
  return rooms.get(key);
}

/** The room's Root that holds the message with this id, or undefined. */
function find(room, chat_id) {
  return room.messages.find(root => String(root.id) === String(chat_id));
}

/**
 * A stored message in the strict shape of the joinRoom reply (GroupChatModel.Message), whose id,
 * pin and group_id are numbers.
 */
function strict(root) {
  return { ...root.message, id: Number(root.id), pin: Number(root.message.pin), group_id: Number(root.group_id) };
}

const server = http.createServer();
const io = new Server(server);

io.on("connection", socket => {
  // {roomId}: the socket joins the room and gets its settings and its pinned message (GroupRoot).
  socket.on("joinRoom", arg => {
    const room_id = String(read(arg).roomId);
    const room = room_of(room_id);
    socket.join(room_id);
    const pinned = room.messages.filter(root => root.message.pin === "1");
    socket.emit("joinRoom", {
      message: "Joined room " + room_id,
      groups: {
        id: Number(room_id),
        course_id: 0,
        group_name: room_id,
        group_image: null,
        is_active: 1,
        is_send_message: 1,
        is_history_enable: 1,
        is_attachment: 1,
        is_audio: 1,
        app_id: 0,
        created: null,
        modified: null,
        GroupMessage: pinned.map(root => ({ id: root.id, group_id: root.group_id, created: root.created, message: strict(root) }))
      }
    });
  });

  // {roomId, userId}: the room's last page; {roomId, chatId}: the page before that message. Both oldest first,
  // as an array of Root.
  socket.on("fetchMessageHistory", arg => {
    const request = read(arg);
    const room = room_of(request.roomId);
    const older = request.chatId !== undefined && request.chatId !== null;
    let end = room.messages.length;
    if (older) {
      end = room.messages.findIndex(root => String(root.id) === String(request.chatId));
      if (end < 0) end = 0;
    }
    const page = room.messages.slice(Math.max(0, end - PAGE_SIZE), end);
    socket.emit("fetchMessageHistory", page);
  });

  // {roomId, message}: the message is kept with every field sent, a new id and unpinned, and goes to the whole room.
  socket.on("message", arg => {
    const request = read(arg);
    const room_id = String(request.roomId);
    const id = ++last_id;
    const root = {
      id,
      group_id: Number(room_id),
      created: new Date().toISOString(),
      message: { ...request.message, id, pin: "0" }
    };
    room_of(room_id).messages.push(root);
    io.to(room_id).emit("message", root.message);
  });

  // {roomId, message, chatId}: the fields the edit carries replace the stored ones (its id, pin and date stay).
  socket.on("editChat", arg => {
    const request = read(arg);
    const room_id = String(request.roomId);
    const root = find(room_of(room_id), request.chatId);
    if (!root) return;
    for (const [key, value] of Object.entries(request.message || {})) {
      if (value !== null && value !== undefined && key !== "id" && key !== "pin" && key !== "date") root.message[key] = value;
    }
    io.to(room_id).emit("editChat", root.message);
  });

  // {roomId, chatId}: the message leaves the room and the room is told its id.
  socket.on("deleteChat", arg => {
    const request = read(arg);
    const room_id = String(request.roomId);
    const room = room_of(room_id);
    const root = find(room, request.chatId);
    if (!root) return;
    room.messages.splice(room.messages.indexOf(root), 1);
    io.to(room_id).emit("deleteChat", String(root.id));
  });

  // {roomId, chatId, pin}: pin "1" pins that message and unpins the room's other one, "0" unpins it.
  // The room gets an array of Root: the message unpinned by this, if any, then this message.
  socket.on("setPinUnpin", arg => {
    const request = read(arg);
    const room_id = String(request.roomId);
    const room = room_of(room_id);
    const root = find(room, request.chatId);
    if (!root) return;
    const changed = [];
    if (String(request.pin) === "1") {
      for (const other of room.messages) {
        if (other !== root && other.message.pin === "1") {
          other.message.pin = "0";
          changed.push(other);
        }
      }
      root.message.pin = "1";
    } else {
      root.message.pin = "0";
    }
    changed.push(root);
    io.to(room_id).emit("setPinUnpin", changed);
  });
});

server.listen(PORT, "127.0.0.1", () => console.log(`Chat server stand-in on http://127.0.0.1:${PORT}`));
