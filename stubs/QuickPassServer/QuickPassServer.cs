/*
 * Stand-in for the upload tool's server, which can't be had. Listens on 127.0.0.1 only.
 *   POST reqvcode   (phone)                          makes a 6-digit code for the phone and prints it
 *                                                    on its console instead of texting it.
 *   POST reg        (type=phone|email|namePass, ...) signs up in memory; a phone sign-up needs the
 *                                                    code made for that phone; a second sign-up of
 *                                                    the same phone, e-mail or name is refused.
 *   POST updateinfo (online_id, phone, verify_code)  links the phone when the code matches.
 *   POST upload     (multipart, a file part)         stores the file under a new id.
 *   GET  download/<id>                                serves the stored file back.
 * Every reply of the POSTs is {"return": "0" on success or "1", "msg": text}, upload adds "id".
 * A plain sign-in stand-in: no accounts outlive the process and nothing is checked beyond the above.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace QuickPassServer
{
    public class QuickPassServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string storeDir;
        private readonly Dictionary<string, string> phoneCodes = new Dictionary<string, string>();
        private readonly HashSet<string> accounts = new HashSet<string>();
        private readonly Random random = new Random();

        public QuickPassServer(int port, string storeDir)
        {
            this.storeDir = storeDir;
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public void Start()
        {
            Directory.CreateDirectory(storeDir);
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            if (context.Request.HttpMethod == "GET" && path.StartsWith("download/"))
            {
                Download(context, path.Substring("download/".Length));
                return;
            }
            if (context.Request.HttpMethod != "POST")
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            Dictionary<string, object> reply;
            switch (path)
            {
                case "reqvcode":
                    reply = ReqVCode(ParseForm(body));
                    break;
                case "reg":
                    reply = Register(ParseForm(body));
                    break;
                case "updateinfo":
                    reply = UpdateInfo(ParseForm(body));
                    break;
                case "upload":
                    reply = Upload(context.Request.ContentType, body);
                    break;
                default:
                    context.Response.StatusCode = 404;
                    return;
            }
            byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(json, 0, json.Length);
        }

        private static Dictionary<string, object> Reply(bool ok, string msg)
        {
            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["return"] = ok ? "0" : "1";
            reply["msg"] = msg;
            return reply;
        }

        private Dictionary<string, object> ReqVCode(Dictionary<string, string> form)
        {
            string phone = Field(form, "phone");
            if (phone == "")
            {
                return Reply(false, "手机号不能为空！");
            }
            string code;
            lock (phoneCodes)
            {
                code = random.Next(100000, 1000000).ToString();
                phoneCodes[phone] = code;
            }
            Console.WriteLine("verify code for {0}: {1}", phone, code);
            return Reply(true, "验证码已发送");
        }

        private bool CodeMatches(string phone, string code)
        {
            lock (phoneCodes)
            {
                string expected;
                return phoneCodes.TryGetValue(phone, out expected) && expected == code;
            }
        }

        private Dictionary<string, object> Register(Dictionary<string, string> form)
        {
            string type = Field(form, "type");
            string account;
            if (type == "phone")
            {
                account = Field(form, "phone");
                if (!CodeMatches(account, Field(form, "verify_code")))
                {
                    return Reply(false, "短信验证码不正确！");
                }
            }
            else if (type == "email")
            {
                account = Field(form, "email");
            }
            else if (type == "namePass")
            {
                account = Field(form, "name");
            }
            else
            {
                return Reply(false, "未知的注册方式！");
            }
            if (account == "" || Field(form, "password") == "")
            {
                return Reply(false, "注册信息不完整！");
            }
            lock (accounts)
            {
                if (!accounts.Add(type + ":" + account))
                {
                    return Reply(false, "该账号已注册！");
                }
            }
            return Reply(true, "注册成功");
        }

        private Dictionary<string, object> UpdateInfo(Dictionary<string, string> form)
        {
            if (!CodeMatches(Field(form, "phone"), Field(form, "verify_code")))
            {
                return Reply(false, "验证码不正确！");
            }
            return Reply(true, "关联成功");
        }

        private Dictionary<string, object> Upload(string contentType, byte[] body)
        {
            int at = contentType == null ? -1 : contentType.IndexOf("boundary=");
            if (at < 0)
            {
                return Reply(false, "不是文件上传请求！");
            }
            byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + contentType.Substring(at + "boundary=".Length));
            // The body starts with the boundary without its leading CRLF: prepend one so that every
            // part is found the same way.
            byte[] data = new byte[body.Length + 2];
            data[0] = (byte)'\r';
            data[1] = (byte)'\n';
            Buffer.BlockCopy(body, 0, data, 2, body.Length);
            int start = IndexOf(data, delimiter, 0);
            while (start >= 0)
            {
                int headerStart = start + delimiter.Length + 2;
                int next = IndexOf(data, delimiter, headerStart);
                int headerEnd = IndexOf(data, Encoding.ASCII.GetBytes("\r\n\r\n"), headerStart);
                if (next < 0 || headerEnd < 0 || headerEnd > next)
                {
                    break;
                }
                string headers = Encoding.UTF8.GetString(data, headerStart, headerEnd - headerStart);
                int nameAt = headers.IndexOf("filename=\"");
                if (nameAt >= 0)
                {
                    string fileName = headers.Substring(nameAt + 10, headers.IndexOf('"', nameAt + 10) - nameAt - 10);
                    fileName = Path.GetFileName(fileName);
                    if (fileName == "")
                    {
                        break;
                    }
                    string id = Guid.NewGuid().ToString("N");
                    string dir = Path.Combine(storeDir, id);
                    Directory.CreateDirectory(dir);
                    using (FileStream fs = File.Create(Path.Combine(dir, fileName)))
                    {
                        fs.Write(data, headerEnd + 4, next - headerEnd - 4);
                    }
                    Dictionary<string, object> reply = Reply(true, "上传成功");
                    reply["id"] = id;
                    return reply;
                }
                start = next;
            }
            return Reply(false, "没有上传文件！");
        }

        private void Download(HttpListenerContext context, string id)
        {
            string dir = Path.Combine(storeDir, Path.GetFileName(id));
            string[] files = id == "" || !Directory.Exists(dir) ? new string[0] : Directory.GetFiles(dir);
            if (files.Length == 0)
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] content = File.ReadAllBytes(files[0]);
            context.Response.ContentType = "application/octet-stream";
            context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + Uri.EscapeDataString(Path.GetFileName(files[0])) + "\"");
            context.Response.ContentLength64 = content.Length;
            context.Response.OutputStream.Write(content, 0, content.Length);
        }

        private static Dictionary<string, string> ParseForm(byte[] body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    form[Decode(pair.Substring(0, eq))] = Decode(pair.Substring(eq + 1));
                }
            }
            return form;
        }

        private static string Decode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value.Trim() : "";
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
