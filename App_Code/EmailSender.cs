//创建电子邮件处理模块
using System;
using System.Web;
using System.Web.UI;
using System.Net.Mail;
using System.Configuration;

/// <summary>
/// Builds one HTML email over SMTP, taking sender, host and credentials from appSettings or from
/// built-in defaults, and reports the outcome of Send as a bool.
/// </summary>
public class EmailSender
{
    /// <summary>
    /// All fields start as empty strings because Send compares CC and File with "" to decide
    /// whether to add them.
    /// </summary>
    private string m_To = "";
    private string m_Todisp = "";
    private string m_From = "";
    private string m_Subject = "";
    private string m_Body = "";
    private string m_Host = "";
    private string m_UserName = "";
    private string m_Password = "";
    private string m_CC = "";
    private string m_File = "";


    public EmailSender(string to, string todisp, string subject, string body, string filename, string CC)
    {

        m_To = to;
        m_Todisp = todisp;
        m_Subject = subject;
        m_Body = body;
        m_File = filename;
        m_CC = CC;

        string sflag = "";
        try
        {
            // If the "mwfmail" key is missing, ToString on null throws and the catch falls back to
            // "false", so only the exact value "true" selects the configured server.
            sflag = ConfigurationManager.AppSettings["mwfmail"].ToString();//有无分发邮件服务器
        }
        catch
        {
            sflag = "false";
        }


        if (sflag == "true")
        {
            m_From = ConfigurationManager.AppSettings["mwffrom"].ToString();
            m_Host = ConfigurationManager.AppSettings["mwfhost"].ToString();
            m_UserName = m_From.Substring(0, m_From.IndexOf("@"));
            m_Password = ConfigurationManager.AppSettings["mwfpass"].ToString();
            // Both branches overwrite m_Todisp, so the todisp argument is always discarded; only
            // the TODISP setter can change it after construction.
            m_Todisp = ConfigurationManager.AppSettings["mwfsubj"].ToString();
        }
        else
        {
            m_From = "mailer@mail.example";
            m_Host = "smtp.163.com";
            m_UserName = m_From.Substring(0, m_From.IndexOf("@"));
            m_Password = "<SMTP_PASSWORD>";
            m_Todisp = "示例学院学生作业管理系统";
        }

    }







    public string TODISP
    {
        get
        { return m_Todisp; }
        set
        { m_Todisp = value; }
    }
    public string TO
    {
        get
        { return m_To; }
        set
        { m_To = value; }
    }

    public string From
    {
        get
        { return m_From; }
        set
        { m_From = value; }
    }
    public string Subject
    {
        get
        { return m_Subject; }
        set
        { m_Subject = value; }
    }
    public string Body
    {
        get
        { return m_Body; }
        set
        { m_Body = value; }
    }
    public string Host
    {
        get
        { return m_Host; }
        set
        { m_Host = value; }
    }
    public string UserName
    {
        get
        { return m_UserName; }
        set
        { m_UserName = value; }
    }
    public string Password
    {
        get
        { return m_Password; }
        set
        { m_Password = value; }
    }
    public string CC
    {
        get
        { return m_CC; }
        set
        { m_CC = value; }
    }
    public string File
    {
        get
        { return m_File; }
        set
        { m_File = value; }
    }

    public bool Send()
    {
        try
        {
            MailAddress from = new MailAddress(m_From, m_Todisp);
            using MailMessage message = new MailMessage();
            // The current date and time is prefixed to the subject with no separator.
            message.Subject = System.Convert.ToString(DateTime.Now) + m_Subject;
            message.From = from;
            // The same display name is attached to the sender, the recipient and the CC address.
            message.To.Add(new MailAddress(m_To, m_Todisp));
            if (m_CC != "")
            {
                message.CC.Add(new MailAddress(m_CC, m_Todisp));
            }
            message.Body = m_Body;
            message.BodyEncoding = System.Text.Encoding.UTF8;
            message.IsBodyHtml = true;
            message.Priority = MailPriority.Normal;
            if (m_File != "")
            {
                // The attachment is opened from a file path; a missing or unreadable file throws
                // and Send returns false.
                message.Attachments.Add(new System.Net.Mail.Attachment(m_File));
            }
            message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess;
            using SmtpClient client = new SmtpClient();
            client.Host = m_Host;
            client.UseDefaultCredentials = false;
            // Credentials come from the UserName and Password fields, which the property setters
            // may replace before Send is called.
            client.Credentials = new System.Net.NetworkCredential(m_UserName, m_Password);
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            client.Send(message);
            message.Dispose();
            return true;
        }
        catch
        {
            // Any failure, whether in address parsing, the attachment or the SMTP exchange,
            // becomes false and the exception is dropped.
            return false;
        }
    }

}
