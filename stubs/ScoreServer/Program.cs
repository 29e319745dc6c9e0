// Stand-in for the game's score web scripts (a game server that can't be had here): HTTP form posts
// with the fields "Name" and "score" on 127.0.0.1 at the port given on the command line. It keeps the
// names and scores in memory and prints each request it takes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace ScoreServer
{
    public static class Program
    {
        public static readonly Dictionary<string, string> scores = new Dictionary<string, string>();
        public static readonly List<string> slack = new List<string>();

        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("score server on port " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                string name = form["Name"] ?? "", score = form["score"], answer;
                Console.WriteLine(context.Request.Url.AbsolutePath + " Name=" + name + " score=" + score);
                lock (scores)
                {
                    switch (context.Request.Url.AbsolutePath)
                    {
                        case "/check":
                            // The team-code check records the name and always refuses.
                            scores.TryAdd(name, "0");
                            answer = "refused";
                            break;
                        case "/setscore":
                            scores[name] = score;
                            answer = "ok";
                            break;
                        case "/getscore":
                            answer = scores.GetValueOrDefault(name, "0");
                            break;
                        case "/slack":
                            slack.Add(name + " " + score);
                            answer = "ok";
                            break;
                        default:
                            context.Response.StatusCode = 404;
                            answer = "";
                            break;
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
