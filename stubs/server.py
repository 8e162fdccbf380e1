#!/usr/bin/env python3
"""Stand-in server for what BELSAVEL talks to and can't reach here.

It is an HTTP proxy on 127.0.0.1 (port: STUB_PORT, default 18080). Plain http comes with absolute
URLs; https comes as CONNECT and is answered with TLS under a certificate for the platform's host
names, made once with openssl in the state folder (STUB_STATE, default stubs/state).
It stands in for:
- the shopping platform's web endpoints (*.taobao.com, *.alimama.com) and its sign-in service
  (a plain stand-in), answering from the data file (STUB_DATA, default stubs/data.json);
- the picture and skin hosts (blank placeholder pictures made on the fly);
- the product's own backend (api, sso and pay hosts): records kept in the state folder; the licence
  checks always refuse and payment orders stay unpaid until a test's own call marks them paid.
"""
import hashlib
import json
import os
import socketserver
import ssl
import struct
import subprocess
import sys
import threading
import time
import uuid
import zlib
from datetime import datetime, timedelta
from http.server import BaseHTTPRequestHandler
from urllib.parse import parse_qs, quote, unquote, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
PORT = int(os.environ.get("STUB_PORT", "18080"))
STATE = os.environ.get("STUB_STATE", os.path.join(HERE, "state"))
DATA = json.load(open(os.environ.get("STUB_DATA", os.path.join(HERE, "data.json")), encoding="utf-8"))
CERT_NAMES = ["taobao.com", "*.taobao.com", "*.m.taobao.com", "alimama.com", "*.alimama.com", "*.alicdn.com"]
LOCK = threading.Lock()


def dumps(v):
    return json.dumps(v, ensure_ascii=False, separators=(",", ":"))


class Store:
    """A JSON file in the state folder, written after each change, so it outlives restarts."""

    def __init__(self, name):
        self.path = os.path.join(STATE, name)
        self.data = json.load(open(self.path, encoding="utf-8")) if os.path.exists(self.path) else {}

    def save(self):
        tmp = self.path + ".tmp"
        with open(tmp, "w", encoding="utf-8") as f:
            f.write(dumps(self.data))
        os.replace(tmp, self.path)


def make_cert():
    ca, key = os.path.join(STATE, "ca.pem"), os.path.join(STATE, "server.key")
    crt = os.path.join(STATE, "server.pem")
    if os.path.exists(crt):
        return crt, key

    def run(*args):
        subprocess.run(["openssl"] + list(args), check=True, capture_output=True)
    run("req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650", "-subj", "/CN=BELSAVEL stand-in CA " + uuid.uuid4().hex[:8],
        "-keyout", os.path.join(STATE, "ca.key"), "-out", ca,
        "-addext", "basicConstraints=critical,CA:TRUE", "-addext", "keyUsage=critical,keyCertSign,cRLSign")
    run("req", "-newkey", "rsa:2048", "-nodes", "-subj", "/CN=taobao.com", "-keyout", key,
        "-out", os.path.join(STATE, "server.csr"))
    ext = os.path.join(STATE, "server.ext")
    with open(ext, "w") as f:
        f.write("subjectAltName=" + ",".join("DNS:" + n for n in CERT_NAMES) + "\nextendedKeyUsage=serverAuth\n")
    run("x509", "-req", "-in", os.path.join(STATE, "server.csr"), "-CA", ca, "-CAkey", os.path.join(STATE, "ca.key"),
        "-CAcreateserial", "-days", "3650", "-out", crt, "-extfile", ext)
    return crt, key


def png(width, height, rgb=(255, 255, 255)):
    """A blank picture of one colour."""
    raw = b"".join(b"\0" + bytes(rgb) * width for _ in range(height))

    def chunk(kind, body):
        return struct.pack(">I", len(body)) + kind + body + struct.pack(">I", zlib.crc32(kind + body) & 0xffffffff)
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))


def account(username):
    return next((a for a in DATA["accounts"] if a["username"] == username), None)


def main_account(acc):
    return account(acc["main"]) if acc.get("main") else acc


def coupon(activity_id, seller_id):
    return next((c for c in DATA["coupons"] if c["activity_id"] == activity_id and str(c["seller_id"]) == str(seller_id)), None)


def item_id_of(text):
    for key in ("id=", "itemId="):
        i = text.find(key)
        if i >= 0:
            digits = ""
            for ch in text[i + len(key):]:
                if not ch.isdigit():
                    break
                digits += ch
            if digits:
                return digits
    return None


class Reply(Exception):
    def __init__(self, status, body=b"", ctype="application/json;charset=UTF-8", headers=()):
        self.status, self.body, self.ctype, self.headers = status, body, ctype, list(headers)


def redirect(url):
    return Reply(302, b"", "text/html;charset=UTF-8", [("Location", url)])


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    tunnel_host = None

    def log_message(self, fmt, *args):
        if os.environ.get("STUB_LOG"):
            sys.stderr.write("stand-in: " + fmt % args + "\n")

    # ---- proxy plumbing ----
    def do_CONNECT(self):
        self.tunnel_host = self.path.split(":")[0].lower()
        self.send_response(200, "Connection established")
        self.send_header("Content-Length", "0")
        self.end_headers()
        self.wfile.flush()
        self.connection = self.server.tls.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = self.connection.makefile("wb")
        self.close_connection = False

    def do_GET(self):
        self.dispatch()

    do_POST = do_GET

    def dispatch(self):
        if self.path.startswith("/"):
            host = self.tunnel_host or "127.0.0.1"
            scheme = "https" if self.tunnel_host else "http"
            parts = urlsplit(scheme + "://" + host + self.path)
        else:
            parts = urlsplit(self.path)
        self.host = parts.hostname.lower()
        self.url_path = parts.path
        self.query = {k: v[0] for k, v in parse_qs(parts.query, keep_blank_values=True).items()}
        length = int(self.headers.get("Content-Length") or 0)
        self.body = self.rfile.read(length) if length else b""
        self.cookies = {}
        for part in (self.headers.get("Cookie") or "").split(";"):
            if "=" in part:
                k, v = part.strip().split("=", 1)
                self.cookies[k] = v
        self.set_cookies = []
        try:
            try:
                with LOCK:
                    route(self)
                raise Reply(404, b"not found", "text/plain")
            except (KeyError, TypeError, ValueError, AttributeError) as e:
                raise Reply(500, ("stand-in error: %r" % e).encode(), "text/plain")
        except Reply as r:
            self.send_response(r.status)
            self.send_header("Content-Type", r.ctype)
            self.send_header("Content-Length", str(len(r.body)))
            for name, value in r.headers:
                self.send_header(name, value)
            for c in self.set_cookies:
                self.send_header("Set-Cookie", c)
            self.end_headers()
            self.wfile.write(r.body)
            self.wfile.flush()

    def form(self):
        return {k: v[0] for k, v in parse_qs(self.body.decode("utf-8"), keep_blank_values=True).items()}

    def cookie(self, name, value, domain):
        self.set_cookies.append("%s=%s; Domain=%s; Path=/" % (name, quote(value, safe=""), domain))


# ---- sign-in: a plain stand-in ----
def sessions():
    return STORE["sessions"].data


def session(h, side):
    """The account signed in on this side ("taobao" or "alimama"), from the request's cookie2."""
    s = sessions().get(h.cookies.get("cookie2", ""))
    return account(s["username"]) if s and s["side"] == side else None


def token_of(sid):
    return hashlib.md5(("tb-token:" + sid).encode()).hexdigest()[:13]


def h5_token_of(sid):
    """The token of the _m_h5_tk cookie that a session is given."""
    return hashlib.md5(("h5:" + sid).encode()).hexdigest()


def login(h, side, domain):
    f = h.form()
    acc = account(f.get("username", ""))
    if not acc or acc["password"] != f.get("password"):
        raise Reply(200, "<html><body>账号或密码错误</body></html>".encode(), "text/html;charset=UTF-8")
    sid = uuid.uuid4().hex
    sessions()[sid] = {"username": acc["username"], "side": side}
    STORE["sessions"].save()
    h.cookie("cookie2", sid, domain)
    h.cookie("_tb_token_", token_of(sid), domain)
    if side == "taobao":
        main = main_account(acc)
        h.cookie("unb", acc["uid"], domain)
        h.cookie("x", main["uid"] if acc.get("main") else acc["uid"], domain)
        if acc.get("main"):
            h.cookie("sn", acc["username"], domain)
    raise redirect("https://i.taobao.com/my_taobao.htm" if side == "taobao" else "https://media.alimama.com/account/overview.htm")


def need(h, side):
    acc = session(h, side)
    if acc is None:
        login_host = "login.taobao.com" if side == "taobao" else "login.alimama.com"
        raise redirect("https://%s/member/login.jhtml?redirectURL=%s" % (login_host, quote("https://" + h.host + h.url_path, safe="")))
    return acc


# ---- mtop ----
def mtop(h, api, version):
    cb = h.query.get("callback", "")

    def answer(ret, data):
        body = dumps({"api": api, "data": data, "ret": [ret], "v": version})
        raise Reply(200, ((cb + "(" + body + ")") if cb else body).encode(), "application/javascript;charset=UTF-8")
    acc = session(h, "taobao")
    if acc is None:
        answer("FAIL_SYS_SESSION_EXPIRED::Session过期", {})
    tk = unquote(h.cookies.get("_m_h5_tk", ""))
    if not tk:
        answer("FAIL_SYS_TOKEN_EMPTY::令牌为空", {})
    token = tk.split("_")[0]
    if token != h5_token_of(h.cookies["cookie2"]):
        answer("FAIL_SYS_TOKEN_ILLEGAL::令牌非法", {})
    data = h.query.get("data", "")
    want = hashlib.md5("&".join([token, h.query.get("t", ""), h.query.get("appKey", ""), data]).encode("utf-8")).hexdigest()
    if want != h.query.get("sign"):
        answer("FAIL_SYS_ILLEGAL_ACCESS::非法请求", {})
    return acc, json.loads(data or "{}"), answer


def route_mtop(h):
    p = h.url_path.lower()
    if "mtop.user.getusersimple" in p:
        acc = session(h, "taobao")
        if acc is not None:
            token = h5_token_of(h.cookies["cookie2"])
            h.cookie("_m_h5_tk", "%s_%d" % (token, int(time.time() * 1000) + 3600000), ".taobao.com")
            h.cookie("_m_h5_tk_enc", hashlib.md5(token.encode()).hexdigest(), ".taobao.com")
        body = dumps({"api": "mtop.user.getUserSimple", "data": {}, "ret": ["FAIL_SYS_TOKEN_EMPTY::令牌为空"], "v": "1.0"})
        raise Reply(200, (h.query.get("callback", "mtopjsonp1") + "(" + body + ")").encode(), "application/javascript;charset=UTF-8")
    if "mtop.taobao.maserati.xplan.render" in p:
        acc, data, answer = mtop(h, "mtop.taobao.maserati.xplan.render", "1.0")
        main = main_account(acc)
        answer("SUCCESS::调用成功", {"name": main["nick"], "joinCount": int(main["viewers"]), "fans": main["fans"],
                                  "picUrl": main["picture"], "accountId": main["uid"]})
    if "mtop.mediaplatform.live.livedetail/" in p:
        acc, data, answer = mtop(h, "mtop.mediaplatform.live.livedetail", "2.0")
        main = main_account(acc)
        answer("SUCCESS::调用成功", {"accountName": main["nick"], "viewCount": main["viewers"], "fansNum": main["fans"],
                                  "headImg": main["picture"], "accountId": main["uid"]})
    if "mtop.mediaplatform.video.livedetail.itemlist.withpagination" in p:
        acc, data, answer = mtop(h, "mtop.mediaplatform.video.livedetail.itemlist.withpagination", "2.0")
        room = next((r for rooms in DATA["rooms"].values() for r in rooms if str(r["id"]) == str(data.get("liveId"))), None)
        items = []
        for n, iid in enumerate((room or {}).get("items", [])[:int(data.get("n", 20))]):
            c = DATA["catalogue"][iid]
            g = {"itemId": iid, "itemName": c["title"], "itemPic": c["picture"], "itemPrice": c["price"],
                 "itemUrl": "https://item.taobao.com/item.htm?id=" + iid,
                 "itemH5TaokeUrl": "https://h5.m.taobao.com/awp/core/detail.htm?id=" + iid,
                 "createTime": room["startTime"] + n * 60000, "duplicate": False, "extendVal": "", "favored": False,
                 "groupNum": int(data.get("groupNum", 0)), "hasDiscount": False}
            items.append({"goodsList": [g], "groupNum": g["groupNum"]})
        answer("SUCCESS::调用成功", {"itemList": items, "totalNum": len(items)})
    if "mtop.taobao.couponmtopreadservice.findshopbonusactivitys" in p:
        acc, data, answer = mtop(h, "mtop.taobao.couponMtopReadService.findShopBonusActivitys", "3.0")
        c = coupon(data.get("uuid"), data.get("sellerId"))
        module = []
        if c:
            seller = next((i["shop"] for i in DATA["catalogue"].values() if i["seller_id"] == c["seller_id"]), "")
            module.append({"activityId": c["activity_id"], "couponType": str(c["type"]), "currencyUnit": "CNY",
                           "discount": str(c["discount"]), "startFee": str(c["start_fee"]), "startTime": c["start"],
                           "endTime": c["end"], "status": str(c["status"]), "sellerId": c["seller_id"], "shopNick": seller})
        answer("SUCCESS::调用成功", {"error": "false", "haveNextPage": "false", "module": module, "totalCount": str(len(module))})


# ---- web pages and actions of the platform ----
def route_taobao(h):
    host, p, q = h.host, h.url_path, h.query
    if host == "login.taobao.com" and h.command == "POST":
        login(h, "taobao", ".taobao.com")
    if host == "i.taobao.com" and p == "/my_taobao.htm":
        acc = need(h, "taobao")
        raise Reply(200, ("<html><body>%s 我的淘宝 待付款 待发货 待收货 待评价</body></html>" % acc["username"]).encode(),
                    "text/html;charset=UTF-8")
    if host == "liveplatform.taobao.com" and p == "/live/action.do":
        acc = main_account(need(h, "taobao"))
        api = q.get("api")
        if api == "get_live_list":
            size = int(q.get("pagesize") or 5)
            page = int(q.get("currentPage") or 1)
            rooms = [dict({k: v for k, v in r.items() if k != "items"}, accountID=int(acc["uid"]), hasDataPermission=True)
                     for r in DATA["rooms"].get(acc["username"], [])][(page - 1) * size:page * size]
            raise Reply(200, dumps({"headers": {}, "httpStatusCode": 200, "model": {"enableLiveSegmentEdit": False,
                                    "hasDataPermission": True, "data": rooms}, "msgCode": "", "msgInfo": "成功",
                                    "success": "true"}).encode())
        if api == "item_getItem":
            iid = item_id_of(q.get("url", ""))
            known = iid in DATA["catalogue"]
            body = dumps({"success": known, "msgCode": "" if known else "ITEM_NOT_FOUND",
                          "msgInfo": "获取商品成功" if known else "商品不存在或已下架",
                          "model": {"itemId": iid, "title": DATA["catalogue"][iid]["title"]} if known else None})
            raise Reply(200, (q.get("callback", "jsonp1") + "(" + body + ")").encode(), "application/javascript;charset=UTF-8")
        if api == "publish_content_feed" and h.command == "POST":
            f = h.form()
            if f.get("_tb_token_") != token_of(h.cookies["cookie2"]):
                fail = {"success": False, "msgCode": "TOKEN_ERROR", "msgInfo": "_tb_token_ 校验失败"}
                raise Reply(200, dumps(fail).encode())
            draft = json.loads(unquote(f.get("draft", "{}")))
            rooms = [str(r["id"]) for r in DATA["rooms"].get(acc["username"], [])]
            materials = STORE["materials"].data
            if draft.get("parentId") not in rooms:
                msg = "直播间不存在或不属于当前账号"
            elif draft.get("materialName") not in materials:
                msg = "素材不存在"
            else:
                feeds = STORE["feeds"].data.setdefault(draft["parentId"], [])
                feeds.append({"materialName": draft["materialName"], "time": int(time.time() * 1000)})
                STORE["feeds"].save()
                raise Reply(200, dumps({"httpStatusCode": 200, "model": {"detailUrl": "https://liveplatform.taobao.com/live/liveDetail.htm?id="
                                        + draft["parentId"], "publishTime": datetime.now().strftime("%Y-%m-%d %H:%M:%S"),
                                        "title": draft.get("name", "")}, "msgCode": "", "msgInfo": "发布成功", "success": True}).encode())
            raise Reply(200, dumps({"httpStatusCode": 200, "model": None, "msgCode": "FAIL", "msgInfo": msg, "success": False}).encode())
    if host == "duomeiti.taobao.com" and p == "/ajax/video/material/addMaterial.do" and h.command == "POST":
        acc = main_account(need(h, "taobao"))
        f = h.form()
        if f.get("_tb_token_") != token_of(h.cookies["cookie2"]):
            raise Reply(200, dumps({"isSuccess": False, "message": "_tb_token_ 校验失败", "content": None}).encode())
        req = json.loads(f.get("data", "{}"))
        d = req.get("data", {})
        c = coupon(d.get("uuid"), d.get("supplierId"))
        if c is None:
            raise Reply(200, dumps({"isSuccess": False, "message": "优惠券不存在", "content": None}).encode())
        name = "coupon_%s_%s" % (c["activity_id"], uuid.uuid4().hex[:8])
        STORE["materials"].data[name] = {"owner": acc["username"], "uuid": c["activity_id"]}
        STORE["materials"].save()
        material = {"bizId": c["activity_id"], "bizType": req.get("bizType", 2), "name": name, "title": req.get("title", ""),
                    "userName": acc["nick"], "userId": int(acc["uid"]), "status": 1,
                    "data": {"amount": str(c["discount"] // 100), "name": d.get("name", ""), "supplierId": int(c["seller_id"]),
                             "threashold": c["start_fee"] // 100, "type": d.get("type", ""), "uuid": c["activity_id"]}}
        raise Reply(200, dumps({"isSuccess": True, "message": "", "content": {"materialName": name, "material": material}}).encode())
    if host == "detailskip.taobao.com" and p.endswith("/sib.htm"):
        c = DATA["catalogue"].get(q.get("itemId", ""))
        stock = {"sellableQuantity": c["stock"], "stock": c["stock"]} if c and c["stock"] is not None else {}
        raise Reply(200, dumps({"code": {"code": 0, "message": "SUCCESS"}, "data": {"dynStock": stock}}).encode())
    if host == "gw.api.taobao.com" and p == "/router/rest":
        def error(code, msg, **more):
            return Reply(200, dumps({"error_response": dict(code=code, msg=msg, request_id=uuid.uuid4().hex[:12], **more)}).encode())
        if q.get("method") != "taobao.tbk.item.info.get":
            raise error(22, "Invalid method")
        if not q.get("num_iids"):
            raise error(40, "Missing required arguments:num_iids")
        ids = q["num_iids"].split(",")
        failed = [i for i in ids if DATA["catalogue"].get(i, {}).get("lookup_error")]
        if failed:
            raise error(15, "Remote service error", sub_msg=DATA["catalogue"][failed[0]]["lookup_error"])
        found = [dict(num_iid=int(i), title=DATA["catalogue"][i]["title"], seller_id=int(DATA["catalogue"][i]["seller_id"]),
                      nick=DATA["catalogue"][i]["shop"]) for i in ids if i in DATA["catalogue"]]
        raise Reply(200, dumps({"tbk_item_info_get_response": {"results": {"n_tbk_item": found},
                                                               "request_id": uuid.uuid4().hex[:12]}}).encode())


def route_alimama(h):
    host, p, q = h.host, h.url_path, h.query
    if host == "login.alimama.com" and h.command == "POST":
        login(h, "alimama", ".alimama.com")
    if host == "media.alimama.com" and p == "/account/overview.htm":
        need(h, "alimama")
        raise Reply(200, "<html><body>账户余额 0.00</body></html>".encode(), "text/html;charset=UTF-8")
    if host != "pub.alimama.com":
        return
    acc = session(h, "alimama")
    if p == "/campaign/joinedSpecialCampaigns.json":
        if acc is None or q.get("_tb_token_") != token_of(h.cookies["cookie2"]):
            raise Reply(200, dumps({"data": None, "info": {"message": "nologin", "ok": False}}).encode())
        pagelist = [{k: v for k, v in c.items() if k != "items"} for c in DATA["campaigns"].get(main_account(acc)["username"], [])]
        raise Reply(200, dumps({"data": {"statusList": [{"keycode": k, "keyname": n} for k, n in DATA["campaign_status"]],
                                         "pagelist": pagelist}, "info": {"message": None, "ok": True}}).encode())
    if acc is None:
        raise Reply(200, "<html><head><title>淘宝联盟</title></head><body>请登录</body></html>".encode(), "text/html;charset=UTF-8")
    if p == "/campaign/merchandiseDetail.json":
        camp = next((c for c in DATA["campaigns"].get(main_account(acc)["username"], [])
                     if str(c["campaignId"]) == q.get("campaignId")), None)
        items = camp["items"] if camp else []
        size, page = int(q.get("perPagesize") or 10), int(q.get("toPage") or 1)
        pagelist = [{"auctionId": i["auctionId"], "userNumberId": i["userNumberId"], "commissionRatePercent": i["rate"]}
                    for i in items[(page - 1) * size:page * size]]
        raise Reply(200, dumps({"data": {"campaignID": int(q.get("campaignId") or 0), "pagelist": pagelist,
                                         "paginator": {"pages": (len(items) + size - 1) // size, "page": page}},
                                "info": {"ok": True}}).encode())
    if p == "/items/search.json":
        iid = item_id_of(q.get("q", ""))
        c = DATA["catalogue"].get(iid or "")
        page = [{"auctionId": int(iid), "title": c["title"], "zkPrice": float(c["price"]), "pictUrl": c["picture"],
                 "tkCommonRate": c["rate"], "shopTitle": c["shop"]}] if c else None
        raise Reply(200, dumps({"data": {"pageList": page, "head": {"docsfound": len(page or [])}}, "info": {"ok": True}}).encode())
    if p == "/pubauc/getCommonCampaignByItemId.json":
        plans = DATA["plans"].get(q.get("itemId", ""))
        if not plans:
            raise Reply(200, dumps({"data": {}, "info": {"ok": True}}).encode())
        raise Reply(200, dumps({"data": [{"campaignId": 7000 + n, "campaignName": "定向计划%d" % (n + 1), "commissionRate": r}
                                         for n, r in enumerate(plans)], "info": {"ok": True}}).encode())


# ---- the product's backend ----
def route_backend(h):
    name = h.url_path.rstrip("/").split("/")[-1]
    if h.host == "pay.example" and name.endswith(".png"):
        raise Reply(200, png(120, 120), "image/png")
    try:
        pack = json.loads(h.body.decode("utf-8") or "{}")
    except ValueError:
        raise Reply(400, dumps({"code": 0, "msg": "bad json"}).encode())
    d = pack.get("data") if isinstance(pack, dict) else None
    b = STORE["backend"]
    db = b.data

    def room(r):
        return "%s/%s" % (r.get("zb_id"), r.get("liveId"))

    def ok(v):
        b.save()
        raise Reply(200, dumps(v).encode())
    if h.host == "api.example":
        if name in ("i_coupons",):
            for r in d or []:
                db.setdefault("coupons", {}).setdefault(r.get("zb_id") or "", {})[r.get("num_iid") or ""] = r
            ok({"code": 1})
        if name in ("zb_data", "features_data"):
            db.setdefault(name, []).append(d)
            ok({"code": 1})
        if name == "import_data":
            for r in d or []:
                db.setdefault("shelf", {}).setdefault(room(r), {})[r.get("guid") or uuid.uuid4().hex] = r
            ok({"code": "1"})
        if name == "get_shelves_goods":
            ok(list(db.get("shelf", {}).get(room(d), {}).values()))
        if name == "delete_import":
            shelf = db.get("shelf", {}).get(room(d), {})
            gone = [g for g in list(shelf) if not d.get("guid") or g == d["guid"]]
            for g in gone:
                del shelf[g]
            ok({"code": "1" if gone else "0"})
        if name == "shelves_goods":
            for r in d or []:
                db.setdefault("items", {}).setdefault(room(r), {})[r.get("num_iid")] = r
            ok({"code": "1"})
        if name == "get_live_data":
            ok(list(db.get("items", {}).get(room(d), {}).values()))
        if name == "add_child_account":
            kids = db.setdefault("children", {}).setdefault(d.get("main_id") or "", [])
            if not d.get("zb_nc") or any(k["zb_nc"] == d["zb_nc"] for k in kids):
                ok({"code": "0"})
            now = datetime.now()
            kids.append({"zb_nc": d["zb_nc"], "add_child_account_time": now.strftime("%Y-%m-%d %H:%M:%S"),
                         "child_end_time": (now + timedelta(days=30)).strftime("%Y-%m-%d %H:%M:%S")})
            ok({"code": "1"})
        if name == "get_child_account":
            kids = db.get("children", {}).get(d.get("main_id") or "", [])
            ok({"code": "1" if kids else "0", "list": kids})
        if name == "delete_child_account":
            kids = db.get("children", {}).get(d.get("main_id") or "", [])
            left = [k for k in kids if k["zb_nc"] != d.get("zb_nc")]
            db.setdefault("children", {})[d.get("main_id") or ""] = left
            ok({"code": "1" if len(left) < len(kids) else "0"})
        # sign-in service: a plain stand-in
        if name in ("login", "is_zx"):
            ok({"code": 1})
        # licence and feature checks: always refused
        if name == "judge_date":
            ok({"code": "0", "time": "", "state": "0"})
        if name == "softdata":
            ok({"code": 0})
    if h.host == "sso.example":
        users = db.setdefault("sso", {})
        if name == "ssologin":
            uid = str((d or {}).get("id") or "")
            if uid not in users:
                users[uid] = {"username": uid, "password": uuid.uuid4().hex[:12], "userguid": str(uuid.uuid4())}
            ok(users[uid])
        if name == "ssoheartbeat":
            guid = (d or {}).get("resultid")
            ok({"code": "1" if any(u["userguid"] == guid for u in users.values()) else "0"})
    if h.host == "pay.example":
        orders = db.setdefault("orders", {})
        if name == "native.php":
            no = datetime.now().strftime("%Y%m%d%H%M%S") + uuid.uuid4().hex[:6]
            orders[no] = {"buyer": (d or {}).get("uid") or (d or {}).get("name"), "paid": False}
            ok({"code": 1, "out_trade_no": no, "code_url": "http://pay.example/wxpay/qr/" + no + ".png"})
        if name == "orderquery2.php":
            o = orders.get((d or {}).get("out_trade_no"))
            ok({"code": 1 if o and o["paid"] else 0})


def route_test(h):
    """Test-only calls, on the stand-in's own address."""
    if h.url_path == "/__test__/pay":
        buyer = h.query.get("buyer")
        marked = 0
        for o in STORE["backend"].data.get("orders", {}).values():
            if o["buyer"] == buyer:
                o["paid"] = True
                marked += 1
        STORE["backend"].save()
        raise Reply(200, dumps({"marked": marked}).encode())
    if h.url_path == "/__test__/ping":
        raise Reply(200, b"pong", "text/plain")


def route(h):
    host = h.host
    if host in ("127.0.0.1", "localhost"):
        route_test(h)
    elif host.endswith("img.alicdn.com") or host == "down.skin-assets.example":
        size = 80 if "_80x80" in h.url_path else 171 if host == "down.skin-assets.example" else 160
        raise Reply(200, png(size, 38 if host == "down.skin-assets.example" else size, (240, 240, 240)), "image/png")
    elif host.endswith("m.taobao.com") and "/h5/" in h.url_path:
        route_mtop(h)
    elif host == "taobao.com" or host.endswith(".taobao.com"):
        route_taobao(h)
    elif host == "alimama.com" or host.endswith(".alimama.com"):
        route_alimama(h)
    elif host in ("api.example", "sso.example", "pay.example"):
        route_backend(h)
    else:
        raise Reply(502, ("stand-in does not serve " + host).encode(), "text/plain")


class Server(socketserver.ThreadingMixIn, socketserver.TCPServer):
    daemon_threads = True
    allow_reuse_address = True


if __name__ == "__main__":
    os.makedirs(STATE, exist_ok=True)
    STORE = {n: Store(n + ".json") for n in ("sessions", "materials", "feeds", "backend")}
    crt, key = make_cert()
    server = Server(("127.0.0.1", PORT), Handler)
    server.tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    server.tls.load_cert_chain(crt, key)
    print("stand-in listening on 127.0.0.1:%d" % PORT, flush=True)
    server.serve_forever()
