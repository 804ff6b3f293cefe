// GameSocket.cs 里的包头名与 ChatSocket.cs 里的是同一类型: aaaa4456/aaaa343 即 NetMsgHead, aaa12334 即 PackHead
global using aaaa4456 = ccU3DEngine.NetMsgHead;
global using aaaa343 = ccU3DEngine.NetMsgHead;
global using aaa12334 = ccU3DEngine.PackHead;
