// Stand-in for the app's own REST backend: its data, kept in memory (ids count up from 1), and
// the work each endpoint does on it. The tree picture, the tree PDF and the ad come from
// renderers and an ad service, which are not rebuilt: plain valid files made here.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using Microsoft.AspNetCore.Http;

namespace FamilyTree.Server
{
    public class Store
    {
        readonly Dictionary<int, string> appLinks;
        readonly Random random = new Random();

        public Store(Dictionary<int, string> appLinks)
        {
            this.appLinks = appLinks;
        }

        public List<User> Users { get; } = new List<User>();
        public List<Family> Families { get; } = new List<Family>();
        public List<FamilyTreeNode> Nodes { get; } = new List<FamilyTreeNode>();
        public List<FamilyTreeComment> Comments { get; } = new List<FamilyTreeComment>();
        public List<CommentLike> Likes { get; } = new List<CommentLike>();
        public List<Group> Groups { get; } = new List<Group>();
        public List<GroupMember> Members { get; } = new List<GroupMember>();
        public List<GroupPost> Posts { get; } = new List<GroupPost>();
        public List<FamilyTreeGift> Gifts { get; } = new List<FamilyTreeGift>();
        public List<Notification> Notifications { get; } = new List<Notification>();
        public List<ContactUs> Messages { get; } = new List<ContactUs>();

        /// <summary>Success, as every page that checks reads it: an empty JSON string.</summary>
        static IResult Done() => Results.Json("");
        /// <summary>An error text, which the pages show.</summary>
        static IResult Refused(string message) => Results.Json(message, statusCode: StatusCodes.Status400BadRequest);
        static IResult Found<T>(T record) where T : class => record == null ? Results.NotFound() : Results.Json(record);
        static IResult Base64(byte[] bytes) => Results.Json(Convert.ToBase64String(bytes));

        static int NextId<T>(List<T> records, Func<T, int> id) => records.Count == 0 ? 1 : records.Max(id) + 1;

        static T Copy<T>(T record) => JsonSerializer.Deserialize<T>(JsonSerializer.SerializeToUtf8Bytes(record));

        User UserById(int id) => Users.FirstOrDefault(u => u.Id == id);
        Family FamilyById(int id) => Families.FirstOrDefault(f => f.Id == id);
        static string FullName(User user) => user == null ? "" : $"{user.FirstName} {user.LastName}".Trim();

        #region Accounts

        /// <summary>A family's guest (no password, signed in by tree code only) never counts as taken.</summary>
        public IResult Register(User user)
        {
            bool taken = user.SocialType != null
                ? Users.Any(u => u.SocialType == user.SocialType && u.SocialId == user.SocialId)
                : !string.IsNullOrEmpty(user.Password) && Users.Any(u => string.Equals(u.Email, user.Email, StringComparison.OrdinalIgnoreCase));
            if (taken)
                return Results.Json(new ResponseError { ErrorCode = "409", Message = "This account is registered already." }, statusCode: StatusCodes.Status409Conflict);
            user.Id = NextId(Users, u => u.Id);
            Users.Add(user);
            return Results.Json(user.Id);
        }

        public IResult UpdateProfile(User changed)
        {
            var user = UserById(changed.Id);
            if (user == null)
                return Refused("Unknown user.");
            user.FirstName = changed.FirstName;
            user.LastName = changed.LastName;
            user.Phone = changed.Phone;
            user.Password = changed.Password;
            user.ProfilePicture = changed.ProfilePicture;
            user.LanguageId = changed.LanguageId;
            return Done();
        }

        public IResult GetUser(int userId) => Found(UserById(userId));

        public IResult GetUserByEmail(string email) =>
            Found(Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)));

        public IResult Login(Credential credential)
        {
            User user;
            if (!string.IsNullOrEmpty(credential.TreeCode))
                user = GuestOf(Families.FirstOrDefault(f => f.FamilyCode == credential.TreeCode));
            else if (credential.SocialType != null)
                user = Users.FirstOrDefault(u => u.SocialType == credential.SocialType && u.SocialId == credential.SocialId);
            else
                user = Users.FirstOrDefault(u => u.SocialType == null && u.Password == credential.Password
                    && string.Equals(u.Email, credential.UserName, StringComparison.OrdinalIgnoreCase));
            if (user == null)
                return Results.Json(new ResponseError { ErrorCode = "401", Message = "Wrong email, password or code." }, statusCode: StatusCodes.Status401Unauthorized);
            return Results.Json(new LoginResult
            {
                Result = "",
                UserId = user.Id,
                LanguageId = user.LanguageId,
                UserName = FullName(user),
                Email = user.Email,
                ProfilePciture = user.ProfilePicture
            });
        }

        /// <summary>The family's guest user, created the first time someone signs in with its code.</summary>
        User GuestOf(Family family)
        {
            if (family == null)
                return null;
            var guest = UserById(family.FamilyGuestUserId);
            if (guest == null)
            {
                guest = new User { Id = NextId(Users, u => u.Id), FirstName = family.FamilyName + " - Guest" };
                Users.Add(guest);
                family.FamilyGuestUserId = guest.Id;
            }
            return guest;
        }

        public IResult ResetPassword(string email)
        {
            var user = Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
            if (user == null)
                return Refused("No account has this email.");
            user.Password = random.Next(100000, 1000000).ToString();
            Console.WriteLine($"MAIL to {user.Email}: your new FamilyTree password is {user.Password}");
            return Done();
        }

        public IResult ContactUs(ContactUs message)
        {
            Messages.Add(message);
            Console.WriteLine($"CONTACT from {message.Name} <{message.Email}>: {message.Message}");
            return Done();
        }

        public IResult Ad() => Base64(Png(320, 50));

        public IResult AppLink(int platformId) =>
            appLinks.TryGetValue(platformId, out var link) ? Results.Json(link) : Results.NotFound();

        #endregion

        #region Families and their trees

        public IResult AddFamily(Family family)
        {
            family.Id = NextId(Families, f => f.Id);
            Families.Add(family);
            return Results.Json(family.Id);
        }

        public IResult UpdateFamily(Family changed)
        {
            var index = Families.FindIndex(f => f.Id == changed.Id);
            if (index < 0)
                return Refused("Unknown family.");
            Families[index] = changed;
            return Done();
        }

        public IResult GetFamily(int familyId) => Found(FamilyById(familyId));

        public IResult DeleteFamily(int familyId)
        {
            Families.RemoveAll(f => f.Id == familyId);
            Nodes.RemoveAll(n => n.FamilyId == familyId);
            foreach (var comment in Comments.Where(c => c.FamilyTreeId == familyId).ToList())
            {
                Likes.RemoveAll(l => l.CommentId == comment.Id);
                Comments.Remove(comment);
            }
            foreach (var group in Groups.Where(g => g.FamilyId == familyId).ToList())
                DeleteGroup(group.Id);
            return Done();
        }

        /// <summary>The families the user administers, is the guest of, or was gifted.</summary>
        public IResult GetFamilies(int userId) => Results.Json(Families.Where(f =>
            f.FamilyAdminUserId == userId || f.FamilyGuestUserId == userId
            || Gifts.Any(g => g.FamilyTreeId == f.Id && g.ToUserId == userId)).ToList());

        public IResult NewFamilyCode()
        {
            string code;
            do
                code = "FT" + random.Next(100000, 1000000);
            while (Families.Any(f => f.FamilyCode == code));
            return Results.Json(code);
        }

        public IResult AddNode(FamilyTreeNode node)
        {
            if (FamilyById(node.FamilyId) == null)
                return Refused("Unknown family.");
            node.Id = NextId(Nodes, n => n.Id);
            Nodes.Add(node);
            return Done();
        }

        public IResult UpdateNode(FamilyTreeNode changed)
        {
            var index = Nodes.FindIndex(n => n.Id == changed.Id);
            if (index < 0 || FamilyById(changed.FamilyId) == null)
                return Refused("Unknown person or family.");
            Nodes[index] = changed;
            return Done();
        }

        public IResult GetNode(int nodeId) => Found(Nodes.FirstOrDefault(n => n.Id == nodeId));

        /// <summary>Deletes the person and everyone under them.</summary>
        public IResult DeleteNode(int nodeId)
        {
            foreach (var child in Nodes.Where(n => n.ParentId == nodeId).ToList())
                DeleteNode(child.Id);
            Nodes.RemoveAll(n => n.Id == nodeId);
            return Done();
        }

        public IResult GetNodesWithoutPhoto(int familyId) => Results.Json(Nodes.Where(n => n.FamilyId == familyId).Select(n =>
        {
            var copy = Copy(n);
            copy.Photo = null;
            return copy;
        }).ToList());

        public IResult GetFamilyNodeId(int familyId) =>
            Results.Json(Nodes.Where(n => n.FamilyId == familyId && n.IsFamilyTree).Select(n => n.Id).FirstOrDefault());

        /// <summary>The tree picture: one band for the family and one for each person.</summary>
        public IResult TreeImage(int familyId) =>
            FamilyById(familyId) == null ? Results.NotFound() : Base64(Png(200, 20 * (1 + Nodes.Count(n => n.FamilyId == familyId))));

        public IResult TreePdf(int familyId)
        {
            var family = FamilyById(familyId);
            if (family == null)
                return Results.NotFound();
            var lines = new[] { family.FamilyName }.Concat(Nodes.Where(n => n.FamilyId == familyId && !n.IsFamilyTree).Select(n => n.Name));
            return Base64(Pdf(lines));
        }

        #endregion

        #region Comments and likes

        /// <summary>Stores the comment and answers with its image (null when it has none).</summary>
        public IResult AddComment(FamilyTreeComment comment)
        {
            comment.Id = NextId(Comments, c => c.Id);
            Comments.Add(comment);
            return Results.Json(comment.CommentImage);
        }

        public IResult GetComments(int familyId) => Results.Json(Comments
            .Where(c => c.FamilyTreeId == familyId)
            .OrderByDescending(c => c.Date).ThenByDescending(c => c.Id)
            .Select(c => new FamilyTreeCommentDTO
            {
                Id = c.Id,
                Date = c.Date,
                FamilyTreeId = c.FamilyTreeId,
                FamilyMemberUserId = c.FamilyMemberUserId,
                FamilyMemberUserName = FullName(UserById(c.FamilyMemberUserId)),
                FamilyMemberPicture = UserById(c.FamilyMemberUserId)?.ProfilePicture,
                Comment = c.Comment,
                IsReceived = c.IsReceived,
                CommentImage = c.CommentImage,
                CommentVideo = c.CommentVideo,
                LikeCount = Likes.Count(l => l.CommentId == c.Id)
            }).ToList());

        public IResult AddLike(CommentLike like)
        {
            if (Likes.Any(l => l.CommentId == like.CommentId && l.UserId == like.UserId))
                return Refused("You like this comment already.");
            like.Id = NextId(Likes, l => l.Id);
            Likes.Add(like);
            return Done();
        }

        public IResult LikeCount(int commentId) => Results.Json(Likes.Count(l => l.CommentId == commentId));

        #endregion

        #region Groups, members and posts

        /// <summary>Creates the group; its admin becomes its first member.</summary>
        public IResult AddGroup(Group group)
        {
            group.Id = NextId(Groups, g => g.Id);
            Groups.Add(group);
            Members.Add(new GroupMember { Id = NextId(Members, m => m.Id), GroupId = group.Id, GroupMemberUserId = group.GroupAdminUserId });
            return Done();
        }

        public IResult GetGroup(int groupId) => Found(Groups.FirstOrDefault(g => g.Id == groupId));

        public IResult DeleteGroup(int groupId)
        {
            var memberIds = Members.Where(m => m.GroupId == groupId).Select(m => m.Id).ToList();
            Posts.RemoveAll(p => memberIds.Contains(p.GroupMemberId));
            Members.RemoveAll(m => m.GroupId == groupId);
            Groups.RemoveAll(g => g.Id == groupId);
            return Done();
        }

        public IResult GetGroups(int userId) => Results.Json(Groups.Where(g =>
            g.GroupAdminUserId == userId || Members.Any(m => m.GroupId == g.Id && m.GroupMemberUserId == userId)).ToList());

        public IResult AddMember(GroupMember member)
        {
            if (UserById(member.GroupMemberUserId) == null || !Groups.Any(g => g.Id == member.GroupId))
                return Refused("Unknown user or group.");
            if (Members.Any(m => m.GroupId == member.GroupId && m.GroupMemberUserId == member.GroupMemberUserId))
                return Refused("This user is a member already.");
            member.Id = NextId(Members, m => m.Id);
            Members.Add(member);
            return Done();
        }

        public IResult DeleteMember(int groupMemberId)
        {
            Members.RemoveAll(m => m.Id == groupMemberId);
            return Done();
        }

        public IResult GetMembers(int groupId) => Results.Json(Members.Where(m => m.GroupId == groupId).Select(m => new GroupMemberDTO
        {
            Id = m.Id,
            GroupId = m.GroupId,
            GroupMemberUserId = m.GroupMemberUserId,
            GroupMemberUserName = FullName(UserById(m.GroupMemberUserId))
        }).ToList());

        public IResult GetMemberId(int groupId, int userId) =>
            Results.Json(Members.Where(m => m.GroupId == groupId && m.GroupMemberUserId == userId).Select(m => m.Id).FirstOrDefault());

        public IResult AddPost(GroupPost post)
        {
            if (!Members.Any(m => m.Id == post.GroupMemberId))
                return Refused("Only a member of the group can post.");
            post.Id = NextId(Posts, p => p.Id);
            Posts.Add(post);
            return Done();
        }

        public IResult DeletePost(int postId)
        {
            foreach (var post in Posts.Where(p => p.Id == postId))
                post.IsDeleted = true;
            return Done();
        }

        GroupPostDTO PostView(GroupPost post)
        {
            var author = UserById(Members.FirstOrDefault(m => m.Id == post.GroupMemberId)?.GroupMemberUserId ?? 0);
            return new GroupPostDTO
            {
                Id = post.Id,
                Date = post.Date,
                GroupMemberId = post.GroupMemberId,
                GroupMemberName = FullName(author),
                GroupMemberPicture = author?.ProfilePicture,
                PostData = post.PostData,
                IsDeleted = post.IsDeleted
            };
        }

        public IResult GetPost(int postId)
        {
            var post = Posts.FirstOrDefault(p => p.Id == postId);
            return post == null ? Results.NotFound() : Results.Json(PostView(post));
        }

        public IResult GetPosts(int groupId)
        {
            var memberIds = Members.Where(m => m.GroupId == groupId).Select(m => m.Id).ToList();
            return Results.Json(Posts.Where(p => !p.IsDeleted && memberIds.Contains(p.GroupMemberId)).Select(PostView).ToList());
        }

        #endregion

        #region Gifts and notifications

        public IResult AddGift(FamilyTreeGift gift)
        {
            if (UserById(gift.ToUserId) == null || FamilyById(gift.FamilyTreeId) == null)
                return Refused("Unknown recipient or family.");
            gift.Id = NextId(Gifts, g => g.Id);
            Gifts.Add(gift);
            return Done();
        }

        public IResult ReceiveGift(FamilyTreeGift received)
        {
            var gift = Gifts.FirstOrDefault(g => g.Id == received.Id);
            if (gift == null)
                return Refused("Unknown gift.");
            gift.IsReceived = true;
            return Done();
        }

        public IResult AddNotification(Notification notification)
        {
            notification.Id = NextId(Notifications, n => n.Id);
            Notifications.Add(notification);
            return Done();
        }

        public IResult GetNotifications(int userId) => Results.Json(Notifications.Where(n => n.UserId == userId && !n.Seen).ToList());

        public IResult SeeNotification(Notification seen)
        {
            foreach (var notification in Notifications.Where(n => n.Id == seen.Id))
                notification.Seen = true;
            return Done();
        }

        #endregion

        #region Files

        /// <summary>A plain grey PNG of the given size.</summary>
        static byte[] Png(int width, int height)
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < width; x++)
                        zlib.Write(new byte[] { 0x9E, 0xCC, 0x3B });
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var field = new byte[4];
            WriteInt(field, 0, data.Length);
            png.Write(field);
            var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(typed);
            WriteInt(field, 0, (int)Crc32(typed));
            png.Write(field);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        /// <summary>A one-page PDF listing the lines.</summary>
        static byte[] Pdf(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 14 Tf 50 800 Td 18 TL");
            foreach (var line in lines)
                text.Append(" (").Append((line ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '");
            text.Append(" ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {Encoding.Latin1.GetByteCount(text.ToString())} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = Encoding.Latin1.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        #endregion
    }
}
