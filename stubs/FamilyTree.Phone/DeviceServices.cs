// Stand-in for the phone's device services that the app asks DependencyService for: printing,
// the share sheet and the Facebook/Twitter sign-in. Printing and sharing write what they were
// given to the output folder (FAMILYTREE_OUT) and say so on the screen; the sign-in answers with
// the account FAMILYTREE_FACEBOOK ("id|First|Last") or FAMILYTREE_TWITTER ("id|name") names,
// and with nothing (cancelled) when it is not set.
using System;
using System.IO;
using System.Threading.Tasks;
using FamilyTree.Models;

namespace FamilyTree.Phone
{
    class PrintService : IPrintService
    {
        readonly Phone phone;

        public PrintService(Phone phone) { this.phone = phone; }

        public bool PrintImage(Stream img) => Print(MediaPlugin.ReadFully(img), "png");
        public bool PrintPdfFile(Stream file) => Print(MediaPlugin.ReadFully(file), "pdf");
        public bool PrintImageFromByteArray(byte[] byteImage) => Print(byteImage, "png");

        bool Print(byte[] bytes, string extension)
        {
            var file = Path.Combine(Phone.OutputFolder, $"print-{DateTime.Now:yyyyMMdd-HHmmss-fff}.{extension}");
            File.WriteAllBytes(file, bytes);
            phone.Say($"PRINT {bytes.Length} bytes -> {file}");
            return true;
        }
    }

    class ShareService : IShare
    {
        readonly Phone phone;

        public ShareService(Phone phone) { this.phone = phone; }

        public Task Show(string title, string message, string filePath)
        {
            phone.Say($"SHARE \"{title}\" \"{message}\" {filePath}");
            return Task.CompletedTask;
        }
    }

    class SocialLogin : ISocialLogin
    {
        public Task<FacebookProfile> FacebookLoginAsync()
        {
            var account = Account("FAMILYTREE_FACEBOOK", 3);
            return Task.FromResult(account == null ? null : new FacebookProfile { Id = account[0], FirstName = account[1], LastName = account[2] });
        }

        public Task<TwitterProfile> TwitterLoginAsync()
        {
            var account = Account("FAMILYTREE_TWITTER", 2);
            return Task.FromResult(account == null ? null : new TwitterProfile { id_str = account[0], name = account[1] });
        }

        static string[] Account(string setting, int parts)
        {
            var value = Environment.GetEnvironmentVariable(setting);
            return string.IsNullOrEmpty(value) ? null : value.Split('|', parts);
        }
    }
}
