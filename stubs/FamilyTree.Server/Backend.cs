// Stand-in for the app's own REST backend, which can't be had here. Every URL is RestUrl
// ("<server>/api/") + an endpoint constant + a query, as the app's RestService builds it; the
// work is done for real on an in-memory Store.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FamilyTree.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace FamilyTree.Server
{
    public class Backend
    {
        Backend(WebApplication app, Store store)
        {
            App = app;
            Store = store;
        }

        public WebApplication App { get; }
        public Store Store { get; }

        /// <summary>The bound address, e.g. http://127.0.0.1:5123; the app's RestUrl is this + "/api/".</summary>
        public string Url => App.Urls.First();

        public static async Task Main(string[] args)
        {
            var backend = Start(args.FirstOrDefault() ?? "http://127.0.0.1:5080");
            Console.WriteLine($"FamilyTree backend stand-in on {backend.Url}/api/");
            await backend.App.WaitForShutdownAsync();
        }

        /// <summary>Starts a backend with an empty store on the given URL (port 0: any free port).</summary>
        public static Backend Start(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            var store = new Store(builder.Configuration.GetSection("AppLinks").GetChildren().ToDictionary(link => int.Parse(link.Key), link => link.Value));
            var gate = new SemaphoreSlim(1);
            var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
            {
                // One request at a time works on the store.
                await gate.WaitAsync();
                try { return await next(context); }
                finally { gate.Release(); }
            });

            api.MapPost("/registerService", ([FromBody] User user) => store.Register(user));
            api.MapPut("/registerService", ([FromBody] User user) => store.UpdateProfile(user));
            api.MapGet("/registerService", (int userId) => store.GetUser(userId));
            api.MapPost("/loginService", ([FromBody] Credential credential) => store.Login(credential));
            api.MapGet("/userService", (string email) => store.GetUserByEmail(email));
            api.MapPost("/userService", ([FromBody] string email) => store.ResetPassword(email));
            api.MapPost("/ContactUs", ([FromBody] ContactUs message) => store.ContactUs(message));
            api.MapGet("/adService", () => store.Ad());

            api.MapPost("/familyService", ([FromBody] Family family) => store.AddFamily(family));
            api.MapPut("/familyService", ([FromBody] Family family) => store.UpdateFamily(family));
            api.MapGet("/familyService", (int familyId) => store.GetFamily(familyId));
            api.MapDelete("/familyService", (int familyId) => store.DeleteFamily(familyId));
            api.MapGet("/familyTreesService", (int userId) => store.GetFamilies(userId));
            api.MapGet("/familyTreeCodeService", () => store.NewFamilyCode());

            api.MapPost("/familyTreeNodeService", ([FromBody] FamilyTreeNode node) => store.AddNode(node));
            api.MapPut("/familyTreeNodeService", ([FromBody] FamilyTreeNode node) => store.UpdateNode(node));
            api.MapGet("/familyTreeNodeService", (int nodeId) => store.GetNode(nodeId));
            api.MapDelete("/familyTreeNodeService", (int nodeId) => store.DeleteNode(nodeId));
            api.MapGet("/familyTreeWithoutPhotoService", (int familyId) => store.GetNodesWithoutPhoto(familyId));
            api.MapGet("/familyTreeIdService", (int familyId) => store.GetFamilyNodeId(familyId));
            api.MapGet("/familyTreeImageService", (int familyId, int treeType, int language) => store.TreeImage(familyId));
            api.MapGet("/familyTreePDFService", (int familyId) => store.TreePdf(familyId));

            api.MapPost("/familyTreeCommentsService", ([FromBody] FamilyTreeComment comment) => store.AddComment(comment));
            api.MapGet("/familyTreeCommentsService", (int familyId) => store.GetComments(familyId));
            api.MapPost("/CommentLikeService", ([FromBody] CommentLike like) => store.AddLike(like));
            api.MapGet("/CommentLikeService", (int commentId) => store.LikeCount(commentId));

            api.MapPost("/familyTreeGroupService", ([FromBody] Group group) => store.AddGroup(group));
            api.MapGet("/familyTreeGroupService", (int groupId) => store.GetGroup(groupId));
            api.MapDelete("/familyTreeGroupService", (int groupId) => store.DeleteGroup(groupId));
            api.MapGet("/familyTreeGroupsService", (int userId) => store.GetGroups(userId));
            api.MapPost("/familyTreeGroupMemberService", ([FromBody] GroupMember member) => store.AddMember(member));
            api.MapDelete("/familyTreeGroupMemberService", (int groupMemberId) => store.DeleteMember(groupMemberId));
            api.MapGet("/familyTreeGroupMemberService", (int groupId) => store.GetMembers(groupId));
            api.MapGet("/familyTreeGroupMembersService", (int groupId, int userId) => store.GetMemberId(groupId, userId));
            api.MapPost("/familyTreePostService", ([FromBody] GroupPost post) => store.AddPost(post));
            api.MapDelete("/familyTreePostService", (int postId) => store.DeletePost(postId));
            api.MapGet("/familyTreePostService", (int postId) => store.GetPost(postId));
            api.MapGet("/familyTreePostsService", (int groupId) => store.GetPosts(groupId));

            api.MapPost("/familyTreeGiftService", ([FromBody] FamilyTreeGift gift) => store.AddGift(gift));
            api.MapPut("/familyTreeGiftService", ([FromBody] FamilyTreeGift gift) => store.ReceiveGift(gift));
            api.MapPost("/familyTreeNotificationService", ([FromBody] Notification notification) => store.AddNotification(notification));
            api.MapGet("/familyTreeNotificationService", (int userId) => store.GetNotifications(userId));
            api.MapPut("/familyTreeNotificationService", ([FromBody] Notification notification) => store.SeeNotification(notification));
            api.MapGet("/appLinkService", (int platformId) => store.AppLink(platformId));

            app.StartAsync().GetAwaiter().GetResult();
            return new Backend(app, store);
        }
    }
}
