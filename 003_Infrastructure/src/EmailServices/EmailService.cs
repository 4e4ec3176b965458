/*
 * Sends one email over SMTP with SSL, taking the sender address, host, port and login from the
 * injected AppConfig, and turns both success and any exception into a SysResult so callers never
 * see a thrown error.
 */
using Application.Contracts.Common;
using Application.Contracts.Infrastructure.Shared;
using Application.Objects.Panel;
using Application.Objects.Shared;
using Microsoft.Extensions.Options;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;

namespace Infrastructure.EmailServices
{
    public class EmailService : IEmailService, IScoped
    {
        IOptions<AppConfig> options;

        public EmailService(IOptions<AppConfig> _options)
        {
            options = _options;
        }

        public async Task<SysResult> Send(EmailSettingObject _setting)
        {
            try
            {
                using var mail = new MailMessage
                {
                    From = new MailAddress(options.Value.emailAddress),
                    Subject = _setting.Subject,
                    IsBodyHtml = _setting.IsBodyHtml,
                    Body = _setting.Message,

                };

                // Receiver is added as given; MailAddressCollection.Add parses a comma-separated
                // string, so several addresses may be passed in one value.
                mail.To.Add(_setting.Receiver);


                using SmtpClient smtp = new SmtpClient();
                smtp.Host = options.Value.emailHost;
                smtp.EnableSsl = true;
                smtp.Port = options.Value.emailPort;
                smtp.UseDefaultCredentials = true;

                NetworkCredential NetworkCred = new(options.Value.emailUsername, options.Value.emailPassword);

                smtp.Credentials = NetworkCred;

                await smtp.SendMailAsync(mail);

                return new SysResult { IsSuccess = true, Message = "ایمیل با موفقیت ارسال گردید", Value = true };
            }
            catch (System.Exception)
            {
                // Every exception, from address parsing to connection or login, ends here with a
                // fixed message; the exception itself is dropped and Value stays unset.
                return new SysResult { IsSuccess = false, Message = "ارسال ایمیل با خطا مواجه شد" };
            }
        }
    }
}
