using Weltador.Fnd.Mail;
using Newtonsoft.Json;
using Weltador.Application.Docman.MacroManagement;
using Microsoft.Win32;

namespace LansaBex
{
    public class AgentContext
    {
        public AgentContext(dynamic context)
        {
            this.cookies = context.cookies;
            this.projection = context.projection;
            this.svc = context.svc;
            this.url = context.url;
            this.title = context.title;
            this.guid = context.guid;
            this.useragent = context.useragent;
        }

        public string cookies
        {
            get; set;
        }
        public string projection
        {
            get; set;
        }
        public string svc
        {
            get; set;
        }
        public string url
        {
            get; set;
        }
        public string title
        {
            get; set;
        }
        public string guid
        {
            get; set;
        }
        public string useragent
        {
            get; set;
        }
    }
}
