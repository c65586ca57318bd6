// Tree jobs: buy, new tree, list, delete, view with comments and likes, video, clan, share,
// print, favorite, build the tree and add, edit and delete people.
using System;
using System.IO;
using System.Linq;
using FamilyTree.Models;
using FamilyTree.ViewModels;
using FamilyTree.Views;
using Xamarin.Forms;
using Xunit;

namespace FamilyTree.Tests
{
    /// <summary>
    /// Each test drives the app with Run command strings such as "tap", "type", "select" and
    /// "pick", then checks both the screen, through Phone and Shown, and the stored data, through
    /// Call.
    /// </summary>
    public class TreeTests : AppTest
    {
        /// <summary>
        /// Id of the user that Family signs in, cached per test instance. It stays 0 in tests that
        /// call SignedIn directly and never call Family.
        /// </summary>
        int user;

        /// <summary>Signs in and gives the user a family with its own node; returns the family id.</summary>
        int Family(string name = "Lee", int admin = 0)
        {
            // Only the first Family call signs in. Later calls reuse the same user, so several
            // families made in one test share one signed-in user.
            if (user == 0)
                user = SignedIn();
            // An admin of 0 means the signed-in user. For example, Family("Kaya", other) makes the
            // other account the admin, and the code becomes "CKaya".
            var familyId = Call(s => s.AddFamilyAsync(new Family { FamilyName = name, FamilyCode = "C" + name, FamilyAdminUserId = admin == 0 ? user : admin }));
            // Root node: IsFamilyTree is true, Level is 1, and the photo is exactly three bytes,
            // which the clan test counts.
            Call(s => s.AddNode(new Models.FamilyTreeNode { FamilyId = familyId, Name = name, IsFamilyTree = true, Level = 1, Photo = new byte[] { 1, 2, 3 } }));
            return familyId;
        }

        /// <summary>
        /// Single throws on zero or on several matches, so names must be unique within one family
        /// for a test to look them up.
        /// </summary>
        int NodeId(int familyId, string name) => Call(s => s.GetFamilyTreeNodesAsync(familyId)).Single(n => n.Name == name).Id;

        /// <summary>
        /// The parent is found by name, and the child sits one level below it. Omar under Lee gets
        /// Level 2, and Sara under Omar gets Level 3.
        /// </summary>
        void AddPerson(int familyId, string name, string parent)
        {
            var parentNode = Call(s => s.GetNode(NodeId(familyId, parent)));
            Call(s => s.AddNode(new Models.FamilyTreeNode { FamilyId = familyId, Name = name, ParentId = parentNode.Id, Level = parentNode.Level + 1 }));
        }

        /// <summary>
        /// Menu entry 2 is the one these tests use to reach the tree list page.
        /// </summary>
        void OpenTrees() => OpenMenu(2);

        /// <summary>
        /// The row picks which list entry's view button is tapped; 0 is the first tree.
        /// </summary>
        void ViewTree(int row = 0)
        {
            OpenTrees();
            Run($"tap btnView {row}");
        }

        [Fact]
        public void BuyTreeNeedsNumberAndCostThenOpensNewTree()
        {
            // Done is tapped twice with missing input to show that the number is checked before
            // the cost.
            SignedIn();
            Run("tap GiftButton", "tap DoneButton");
            Assert.Equal(Translator.Translate("EnterNumber"), AlertMessage());
            Run("type number 1", "tap DoneButton");
            Assert.Equal(Translator.Translate("EnterCost"), AlertMessage());
            Run("type Cost 10", "tap DoneButton");
            // Once both values are given, the root page's detail navigation shows the new-tree
            // page on top.
            Assert.IsType<AddFamilyTreePage>(((NavigationPage)Shown<RootPage>().Detail).CurrentPage);
        }

        [Fact]
        public void NewFamilyTreeStoresTheFamilyAndItsNode()
        {
            var id = SignedIn();
            // Provides a 300-byte file under the photo key, and the stored node photo must equal
            // its bytes.
            var photo = DeviceFile("FAMILYTREE_PHOTO", 300);
            Run("tap GiftButton", "type number 1", "type Cost 10", "tap DoneButton");
            // The code field is already filled in when the page opens; it is kept to compare with
            // the stored family.
            var code = Phone.Find<Entry>("FamilyCode").Text;
            Assert.False(string.IsNullOrEmpty(code));

            // Next with no family name shows an alert and stores nothing yet.
            Run("tap NextButton");
            Assert.Equal(Translator.Translate("EnterFamilyName"), AlertMessage());
            Run("type FamilyName Lee", "tap GetPhotoButton", "tap NextButton");

            var family = Call(s => s.GetFamilyTreesAsync(id)).Single();
            Assert.Equal(("Lee", id, code), (family.FamilyName, family.FamilyAdminUserId, family.FamilyCode));
            // GetFamilyTreeIdAsync maps the family id to its root node id, which GetNode then
            // loads.
            var node = Call(s => s.GetNode(Call(m => m.GetFamilyTreeIdAsync(family.Id))));
            Assert.Equal((true, 1), (node.IsFamilyTree, node.Level));
            Assert.Equal(File.ReadAllBytes(photo), node.Photo);
            // Creating the tree also creates a guest user whose first name is the family name
            // followed by " - Guest".
            Assert.Equal("Lee - Guest", Call(s => s.GetUserAsync(family.FamilyGuestUserId)).FirstName);
            Assert.Equal(family.Id, ViewModel<ManageFamilyViewModel>(Shown<ManageFamilyPage>()).FamilyTrees.Single().Id);
        }

        [Fact]
        public void TreeListShowsDeleteOnlyOnAdministeredTrees()
        {
            Family("Lee");
            // A second account owns the tree that is later gifted to the signed-in user.
            var other = Register("other@family.example");
            var gifted = Family("Kaya", other);
            Call(s => s.GiftTreeAsync(new FamilyTreeGift { FamilyTreeId = gifted, FromUserId = other, ToUserId = user }));
            OpenTrees();

            // The user's own tree is listed before the gifted one.
            Assert.Equal(new[] { "Lee", "Kaya" }, ViewModel<ManageFamilyViewModel>(Shown<ManageFamilyPage>()).FamilyTrees.Select(f => f.FamilyName));
            // Row 0 is administered by the user, so it has a delete button. Row 1 was only gifted,
            // and looking up its button throws ArgumentException.
            Assert.NotNull(Phone.Find<Button>("btnDelete", 0));
            Assert.Throws<ArgumentException>(() => Phone.Find<Button>("btnDelete", 1));
        }

        [Fact]
        public void DeleteTreeRemovesIt()
        {
            var familyId = Family();
            OpenTrees();
            Run("tap btnDelete 0");

            // After deletion, GetFamily returns null for the id and the list is empty.
            Assert.Null(Call(s => s.GetFamily(familyId)));
            Assert.Empty(ViewModel<ManageFamilyViewModel>(Shown<ManageFamilyPage>()).FamilyTrees);
        }

        [Fact]
        public void ViewTreeShowsThePictureAndComments()
        {
            var familyId = Family();
            Call(s => s.AddCommentAsync(new FamilyTreeComment { FamilyTreeId = familyId, FamilyMemberUserId = user, Comment = "Hello", Date = DateTime.Now }));
            ViewTree();

            // The picture comes back as base64 for page 0. Only its decoded length is compared
            // with the image on screen.
            var picture = Convert.FromBase64String(Call(s => s.LoadFamilyTreeImageAsync(familyId, 0)));
            Assert.Equal(picture.Length, FamilyTree.Phone.Phone.ImageBytes(Phone.Find<Image>("FamilyTreeImage").Source));
            Assert.Equal("Hello", Phone.Find<Label>("TextLabel").Text);
        }

        [Fact]
        public void CommentsWithTextPhotoAndVideoAreStoredAndListed()
        {
            var familyId = Family();
            ViewTree();
            // This first video tap comes before any video file is provided, and it must not write
            // an ERROR line.
            Run("tap VideoTapGestureRecognizer");
            Assert.DoesNotContain(Phone.Lines, l => l.StartsWith("ERROR"));
            Run("type Post Hello", "tap SendTapGestureRecognizer");
            // The byte sizes 200 and 500 let the stored photo and video be told apart in the
            // checks below.
            DeviceFile("FAMILYTREE_PHOTO", 200);
            Run("type Post Look", "tap CameraTapGestureRecognizer");
            DeviceFile("FAMILYTREE_VIDEO", 500);
            Run("tap VideoTapGestureRecognizer");

            var comments = Call(s => s.GetFamilyTreeCommentsAsync(familyId));
            // Read from the last video tap back to the first. The first tap, made without a file,
            // left a null comment; the last stored the 500-byte video with empty text.
            Assert.Equal(new[] { "", "Look", "Hello", null }, comments.Select(c => c.Comment));
            Assert.Equal(500, comments[0].CommentVideo.Length);
            Assert.Equal(200, comments[1].CommentImage.Length);
            // The comment stack holds one CommentView per stored comment, in the same order as the
            // backend list.
            var views = Shown<FamilyImagePage>().FindByName<StackLayout>("CommentStack").Children.Cast<CommentView>().ToList();
            Assert.Equal(4, views.Count);
            Assert.Equal(200, FamilyTree.Phone.Phone.ImageBytes(views[1].FindByName<Image>("CommentImage").Source));
        }

        [Fact]
        public void LikeCountsOnScreenAndOnTheBackend()
        {
            var familyId = Family();
            Call(s => s.AddCommentAsync(new FamilyTreeComment { FamilyTreeId = familyId, FamilyMemberUserId = user, Comment = "Hello", Date = DateTime.Now }));
            ViewTree();
            // One tap adds one like. The backend returns the count as the number 1, while the view
            // model exposes it as the text "1".
            Run("tap likeLabel");

            var comment = Call(s => s.GetFamilyTreeCommentsAsync(familyId)).Single();
            Assert.Equal(1, Call(s => s.GetLikeCountAsync(comment.Id)));
            Assert.Equal("1", ViewModel<CommentViewModel>(Shown<FamilyImagePage>().FindByName<StackLayout>("CommentStack").Children[0]).LikeCount);
        }

        [Fact]
        public void TappingAVideoCommentPlaysItOnThePhone()
        {
            var familyId = Family();
            Call(s => s.AddCommentAsync(new FamilyTreeComment { FamilyTreeId = familyId, FamilyMemberUserId = user, CommentVideo = new byte[] { 7, 7, 7 }, Date = DateTime.Now }));
            ViewTree();
            // Tapping a video comment's image opens the video page. Its bytes are written to
            // Videos/video.mp4 under Home, and an OPEN line with that file's URI is logged.
            Run("tap CommentImage");

            Assert.IsType<VideoViewPage>(Phone.ShownPages.Last());
            var video = Path.Combine(Home, "Videos", "video.mp4");
            Assert.Contains($"OPEN {new Uri(video)}", Phone.Lines);
            Assert.Equal(new byte[] { 7, 7, 7 }, File.ReadAllBytes(video));
        }

        [Fact]
        public void ClanShowsTheFamilyNodesPhoto()
        {
            Family();
            ViewTree();
            Run("tap btnClan");
            // 3 is the length of the root node photo set up by Family.
            Assert.Equal(3, FamilyTree.Phone.Phone.ImageBytes(Phone.Find<Image>("ClanImage").Source));
        }

        [Fact]
        public void ShareWritesTheTreePictureAndSharesItWithTheAppLink()
        {
            var familyId = Family();
            ViewTree();
            Run("tap btnShare");

            // Sharing writes the same picture that LoadFamilyTreeImageAsync returns to
            // Photos/tree.png.
            var file = Path.Combine(Home, "Photos", "tree.png");
            Assert.Equal(Convert.FromBase64String(Call(s => s.LoadFamilyTreeImageAsync(familyId, 0))), File.ReadAllBytes(file));
            // The message is the translated text with <AppLink> replaced by GetAppLink(2). The
            // logged line holds that message, an empty second field and the file path.
            var message = Translator.Translate("ShareAppMessage").Replace("<AppLink>", Call(s => s.GetAppLink(2)));
            Assert.Contains($"SHARE \"{message}\" \"\" {file}", Phone.Lines);
        }

        [Fact]
        public void PrintSendsThePictureToThePrinterFromTheTreeAndTheList()
        {
            var familyId = Family();
            // Every PRINT line must report this byte count.
            var bytes = Convert.FromBase64String(Call(s => s.LoadFamilyTreeImageAsync(familyId, 0))).Length;
            OpenTrees();
            Run("tap btnPrint 0");
            // Printing from the list has already finished and cleared Busy before the tree is
            // viewed.
            Assert.False(ViewModel<ManageFamilyViewModel>(Shown<ManageFamilyPage>()).Busy);
            Run("tap btnView 0", "tap btnPrint");

            // Two prints: one from the list row and one from the tree view.
            Assert.Equal(2, Phone.Lines.Count(l => l.StartsWith($"PRINT {bytes} bytes -> ")));
        }

        [Fact]
        public void FavoriteShowsTheTreeList()
        {
            Family();
            ViewTree();
            Run("tap btnFavorite");
            // The detail becomes the list page itself, not a navigation page as in the buy flow.
            Assert.IsType<ManageFamilyPage>(Shown<RootPage>().Detail);
        }

        [Fact]
        public void BuildTreeNestsPeopleByParentAndTogglesThem()
        {
            var familyId = Family();
            AddPerson(familyId, "Omar", "Lee");
            AddPerson(familyId, "Sara", "Omar");
            OpenTrees();
            // Selecting the first tree opens the tree-building page.
            Run("select FamilyTreesListView 0");

            var cards = Cards();
            Assert.Equal(new[] { "Lee", "Omar", "Sara" }, cards.Select(c => c.FindByName<Label>("TitleLabel").Text));
            // The spacer grows by 20 per level below the root: Level 1 gives 0, Level 2 gives 20,
            // and Level 3 gives 40.
            Assert.Equal(new[] { 0.0, 20, 40 }, cards.Select(c => c.FindByName<BoxView>("Spacer").WidthRequest));

            // Tapping Omar hides his child Sara, dropping three cards to two; a second tap shows
            // her again.
            Run("tap Omar");
            Assert.Equal(2, Cards().Count);
            Run("tap Omar");
            Assert.Equal(3, Cards().Count);
        }

        /// <summary>The tree's cards on the screen, top to bottom.</summary>
        System.Collections.Generic.List<TreeCardView> Cards() =>
            FamilyTree.Phone.Phone.Controls(Shown<BuildTreePage>()).Select(c => c.element).OfType<TreeCardView>().ToList();

        [Fact]
        public void AddPersonStoresTheChildAndAnnouncesABirthToday()
        {
            var familyId = Family();
            AddPerson(familyId, "Omar", "Lee");
            DeviceFile("FAMILYTREE_PHOTO", 50);
            OpenTrees();
            Run("select FamilyTreesListView 0");
            // Index 1 is Omar's card. Saving with no name puts the EnterName text into the view
            // model's Result instead of saving.
            Run("tap btnAddChild 1", "tap SaveButton");
            var page = Phone.ShownPages.OfType<Views.FamilyTreeNode>().Single();
            Assert.Equal(Translator.Translate("EnterName"), ViewModel<FamilyTreeNodeViewModel>(page).Result);
            // Gender index 1 is stored as Gender 1, and the new child is also stored with IsWife
            // set to true.
            Run("type Name Mona", "pick Gender 1", "tap GetPhotoButton", "tap SaveButton");

            var mona = Call(s => s.GetNode(NodeId(familyId, "Mona")));
            var omar = Call(s => s.GetNode(NodeId(familyId, "Omar")));
            // Mona is Omar's child, one level deeper, with the 50-byte photo supplied above.
            Assert.Equal((omar.Id, omar.Level + 1, true, 1, 50), (mona.ParentId.Value, mona.Level, mona.IsWife.Value, mona.Gender.Value, mona.Photo.Length));
            Assert.Contains("Mona", Cards().Select(c => c.FindByName<Label>("TitleLabel").Text));
            // Adding the child posts exactly one comment: the NewBorn text with <BabyName> filled
            // in.
            Assert.Equal(Translator.Translate("NewBorn").Replace("<BabyName>", "Mona"), Call(s => s.GetFamilyTreeCommentsAsync(familyId)).Single().Comment);
        }
    
        [Fact]
        public void EditPersonStoresTheDeathAndPostsAnObituary()
        {
            var familyId = Family();
            AddPerson(familyId, "Omar", "Lee");
            OpenTrees();
            Run("select FamilyTreesListView 0");
            // btnEdit is looked up without a row index, and the lookup by new name below shows
            // that Omar is the node being edited.
            Run("tap btnEdit");
            // Tapping lblDeceased before saving stores today's date as the death date.
            Run("type Name Omar2", "tap lblDeceased", "tap SaveButton");

            var omar = Call(s => s.GetNode(NodeId(familyId, "Omar2")));
            Assert.Equal(DateTime.Now.Date, omar.DeathDate.Value.Date);
            // The second save posts no second obituary. The only comment names Omar2, the name
            // saved together with the death.
            Run("tap btnEdit", "type Name Omar3", "tap SaveButton");
            Assert.Equal(Translator.Translate("Obituary").Replace("<DeseasedName>", "Omar2"), Call(s => s.GetFamilyTreeCommentsAsync(familyId)).Single().Comment);
        }

        [Fact]
        public void DeletePersonRemovesItAndReloadsTheTree()
        {
            var familyId = Family();
            AddPerson(familyId, "Omar", "Lee");
            OpenTrees();
            Run("select FamilyTreesListView 0");
            // The delete button removes Omar, so only the root node remains in storage and on
            // screen.
            Run("tap btnDelete");

            Assert.Single(Call(s => s.GetFamilyTreeNodesAsync(familyId)));
            Assert.Single(Cards());
        }

        [Fact]
        public void PdfAndFamilyCallsThatNoOpenPageUses()
        {
            var familyId = Family();
            // The decoded PDF starts with the ASCII header "%PDF". A family id with no tree
            // returns an empty string.
            var pdf = Convert.FromBase64String(Call(s => s.GetFamilyTreePdfAsync(familyId)));
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            Assert.Equal("", Call(s => s.GetFamilyTreePdfAsync(familyId + 1)));

            var family = Call(s => s.GetFamily(familyId));
            family.FamilyName = "Kaya";
            // UpdateFamily returns an empty string here, and the new name is stored.
            Assert.Equal("", Call(s => s.UpdateFamily(family)));
            Assert.Equal("Kaya", Call(s => s.GetFamily(familyId)).FamilyName);
        }
    }
}
