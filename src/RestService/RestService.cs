/*
 * Wraps each call the app makes to its REST backend. Every public method builds a URL from
 * Constants, sends one JSON request through a single HttpClient that carries Basic authentication,
 * and turns the JSON reply into a model, a list, an int or a string. The client and its headers
 * are set up once in the constructor and shared by all methods, so no other call order is needed.
 * Exceptions inside each try are caught and turned into a default result: null, 0, an empty string
 * or a fresh object for readers, and text starting with "ERROR " for the string-returning writers.
 * URL construction sits before each try, so a failure there still reaches the caller.
 */
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace FamilyTree.RestService
{
    /// <summary>
    /// Implements IRestService with one method per server action. The URL constant and the HTTP
    /// verb together select that action, so several methods share a constant and differ only in
    /// verb or query string; for example, the node constant serves GET, POST, PUT and DELETE.
    /// </summary>
    class RestService : IRestService
    {
        /// <summary>
        /// Every request goes through this one instance, and its default Authorization header is
        /// what authenticates each call; a separately created HttpClient would send no credentials.
        /// </summary>
        HttpClient client;
        public RestService()
        {
            // Builds the Basic credential as "username:password". For a username a and password b
            // the text is "a:b", which the next line encodes as "YTpi".
            var authData = string.Format("{0}:{1}", Constants.Username, Constants.Password);
            // The text is encoded as UTF-8 before Base64, so non-ASCII characters in the
            // credentials are sent as their multi-byte UTF-8 sequences.
            var authHeaderValue = Convert.ToBase64String(Encoding.UTF8.GetBytes(authData));
            // Uses the native message handler from ModernHttpClient instead of the default managed
            // handler, so requests run on the platform's own networking stack.
            client = new HttpClient(new ModernHttpClient.NativeMessageHandler());
            // Caps buffered response bodies at 1024 × 1024 × 100 = 104,857,600 bytes. A larger
            // reply makes the request or read throw, and each method's catch then returns its
            // default value. The Base64 image and PDF payloads count against this limit.
            client.MaxResponseContentBufferSize = 1024 * 1024 * 100;
            // Set once here, so every later GET, POST, PUT and DELETE carries the same Basic
            // header. Changing the Constants values later does not affect an instance that already
            // exists.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authHeaderValue);
        }

        /// <summary>
        /// Posts the user as JSON and returns the integer the server sends back on success. Any
        /// non-success status or any exception leaves the result at 0, so 0 is the only failure
        /// signal.
        /// </summary>
        public async Task<int> RegisterAsync(User user)
        {
            int key = 0;
            // Constants.RestUrl joined with the endpoint suffix is used as a format string, and
            // string.Empty fills its {0} placeholder. This line runs before the try, so an
            // unbalanced brace in the URL or an invalid URI throws to the caller instead of being
            // caught.
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.RegisterRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                // Only a 2xx status is parsed as the new key. On any other status, key stays 0.
                if (response.IsSuccessStatusCode)
                {
                    // The body must be a bare JSON number, such as 42. Anything else, including
                    // JSON null, makes DeserializeObject<int> throw; the catch handles it and the
                    // method returns 0.
                    key = JsonConvert.DeserializeObject<int>(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    var errorResponse = JsonConvert.DeserializeObject<ResponseError>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return key;
        }

        /// <summary>
        /// Reports failure through the Result text of the returned LoginResult. That text is the
        /// server's error message on a non-success status, or "ERROR " plus the exception message
        /// when the call or parsing throws.
        /// </summary>
        public async Task<LoginResult> LoginAsync(Credential credential)
        {
            // Created up front so the error branches have an object to write Result into. On
            // success the server's reply replaces it entirely, and a body of literal null would
            // replace it with null.
            LoginResult key = new LoginResult();
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.LoginRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(credential), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    key = JsonConvert.DeserializeObject<LoginResult>(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    // If the error body is empty or JSON null, errorResponse is null and reading
                    // Message throws. The catch below then sets Result to the ERROR text instead.
                    var errorResponse = JsonConvert.DeserializeObject<ResponseError>(await response.Content.ReadAsStringAsync());
                    key.Result = errorResponse.Message;
                }
            }
            catch (Exception ex)
            {
                // An exception with message "x" yields "ERROR x", the same shape the
                // string-returning write methods use.
                key.Result = $"ERROR {ex.Message}";
            }

            return key;
        }

        /// <summary>
        /// Load ad
        /// </summary>
        public async Task<string> LoadAdAsync()
        {
            // Returns the ad as the JSON string the server sends, expected to hold Base64. An
            // empty string means a non-success status or a failed call.
            byte[] binaryData = new byte[0];
            string encodedData = "";
            // The ad endpoint takes no parameters, so string.Empty fills the placeholder.
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.AdRestUrl, string.Empty));

            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    encodedData = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
                    // If the text is not valid Base64, FromBase64String throws and the catch
                    // handles it. encodedData was already set on the line above, so that text is
                    // still returned.
                    binaryData = Convert.FromBase64String(encodedData);
                }
            }
            catch (Exception e)
            {
            }

            return encodedData;
        }

        /// <summary>
        /// Fetches one node by id. It returns null when the status is not 2xx or when the request
        /// or parsing throws, so null covers both "not found" and a network failure.
        /// </summary>
        public async Task<FamilyTreeNode> GetNodeAsync(int nodeId)
        {
            FamilyTreeNode node = null;
            // For nodeId 7 the format argument is "?nodeId=7", which string.Format inserts at the
            // {0} placeholder of the combined URL.
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeNodeRestUrl, string.Format("?nodeId={0}", nodeId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    node = JsonConvert.DeserializeObject<FamilyTreeNode>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return node;
        }

        /// <summary>
        /// Posts a new node and returns the JSON string the server replies with, whatever the
        /// status code. Success and a server-side error can only be told apart by that text.
        /// </summary>
        public async Task<string> AddNodeAsync(FamilyTreeNode node)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeNodeRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(node), Encoding.UTF8, "application/json");
                // PostAsync does not throw on a 4xx or 5xx status, and the status is not examined
                // here, so error bodies also reach the deserialization below.
                var response = await client.PostAsync(uri, content);
                // A reply of "\"ok\"" yields ok, and a reply of JSON null yields null rather than
                // an empty string. A reply that is a JSON object is not a string, so deserializing
                // it throws and the result becomes the ERROR text.
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Uses the same endpoint and payload as AddNodeAsync but sends them with PUT, which tells
        /// the server to update instead of create. The reply is handled the same way.
        /// </summary>
        public async Task<string> UpdateNodeAsync(FamilyTreeNode node)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeNodeRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(node), Encoding.UTF8, "application/json");
                var response = await client.PutAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Deletes by id through the same URL form as GetNodeAsync, told apart only by the DELETE
        /// verb. The server's string reply is returned whatever the status.
        /// </summary>
        public async Task<string> DeleteNodeAsync(int nodeId)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeNodeRestUrl, string.Format("?nodeId={0}", nodeId)));
            try
            {
                var response = await client.DeleteAsync(uri);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Follows the DeleteNodeAsync pattern against the family endpoint, sending the id as
        /// familyId.
        /// </summary>
        public async Task<string> DeleteFamilyAsync(int familyId)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyRestUrl, string.Format("?familyId={0}", familyId)));
            try
            {
                var response = await client.DeleteAsync(uri);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Creates a family and returns the integer in the reply. The status code is not checked:
        /// the body is parsed as an int whatever the status, and a body that is not a JSON number
        /// throws, which leaves 0.
        /// </summary>
        public async Task<int> AddFamilyAsync(Family family)
        {
            int result = 0;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyRestUrl, string.Empty));
            try
            {
                var input = new StringContent(JsonConvert.SerializeObject(family), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, input);
                var res = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<int>(res);
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        /// <summary>
        /// The PUT counterpart of AddFamilyAsync. It returns the server's string reply or the ERROR
        /// text instead of an id.
        /// </summary>
        public async Task<string> UpdateFamilyAsync(Family family)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(family), Encoding.UTF8, "application/json");
                var response = await client.PutAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Returns null on a non-success status or a failed call. GetGroupAsync and the user
        /// getters instead start from a new empty object.
        /// </summary>
        public async Task<Family> GetFamilyAsync(int familyId)
        {
            Family family = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyRestUrl, string.Format("?familyId={0}", familyId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    family = JsonConvert.DeserializeObject<Family>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return family;
        }

        /// <summary>
        /// Lists the families for a user id. Null, not an empty list, signals a non-success status
        /// or a failed call, while a successful reply of [] gives an empty list; callers have to
        /// handle both cases.
        /// </summary>
        public async Task<List<Family>> GetFamilyTreesAsync(int userId)
        {
            List<Family> trees = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreesRestUrl, string.Format("?userId={0}", userId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    trees = JsonConvert.DeserializeObject<List<Family>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception)
            {
            }

            return trees;
        }

        /// <summary>
        /// For tree view
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns>familytree view of the tree</returns>
        public async Task<List<FamilyTreeNode>> GetFamilyTreeNodesAsync(int familyId)
        {
            List<FamilyTreeNode> familyTreeNode = null;
            // Uses FamilyTreeWithoutPhotoRestUrl rather than FamilyTreeNodeRestUrl, and keys the
            // request by familyId instead of nodeId. It returns null on a non-success status or a
            // failed call.
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeWithoutPhotoRestUrl, string.Format("?familyId={0}", familyId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    familyTreeNode = JsonConvert.DeserializeObject<List<FamilyTreeNode>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return familyTreeNode;
        }

        /// <summary>
        /// Looks up an integer id for a family. A returned 0 means either a non-success status or a
        /// parse or network failure; callers cannot tell these apart.
        /// </summary>
        public async Task<int> GetFamilyTreeIdAsync(int familyId)
        {
            int treeId = 0;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeIdRestUrl, string.Format("?familyId={0}", familyId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    treeId = JsonConvert.DeserializeObject<int>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return treeId;
        }

        /// <summary>
        /// for view in the picture
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns>image of the tree</returns>
        public async Task<string> LoadFamilyTreeImageAsync(int familyId, int treeType)
        {
            byte[] binaryData = new byte[0];
            string encodedData = "";
            // The query carries three values. For familyId 5, treeType 1 and a language value L it
            // reads "?familyId=5&treeType=1&language=L". The language is read from
            // LoginUser.Language at call time and inserted as-is, unlike the escaped email in
            // GetUserByEmailAsync.
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeImageRestUrl, string.Format("?familyId={0}&treeType={1}&language={2}", familyId, treeType, LoginUser.Language)));

            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    encodedData = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
                    // Handles Base64 the same way as LoadAdAsync: the JSON string is returned as
                    // text. Invalid Base64 is still returned, because encodedData is set before
                    // decoding.
                    binaryData = Convert.FromBase64String(encodedData);
                }
            }
            catch (Exception ex)
            {
            }

            return encodedData;
        }

        /// <summary>
        /// Returns the PDF as Base64 text, following the same steps as LoadFamilyTreeImageAsync but
        /// keyed only by familyId. An empty string means no document was obtained.
        /// </summary>
        public async Task<string> GetFamilyTreePdfAsync(int familyId)
        {
            byte[] binaryData = new byte[0];
            string encodedData = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreePDFRestUrl, string.Format("?familyId={0}", familyId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    encodedData = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
                    binaryData = Convert.FromBase64String(encodedData);
                }
            }
            catch (Exception ex)
            {
            }

            return encodedData;
        }

        /// <summary>
        /// Unlike the other add methods, it parses the reply as byte[]. Json.NET reads a JSON
        /// Base64 string into bytes, so a reply of "AQI=" becomes {1, 2}. The status is not
        /// checked, and null is returned when the body cannot be read as bytes or the request
        /// fails.
        /// </summary>
        public async Task<byte[]> AddCommentAsync(FamilyTreeComment comment)
        {
            byte[] result = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeCommentsRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(comment), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                var rawResponse = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<byte[]>(rawResponse);
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        /// <summary>
        /// Reads the comments for a family from the same endpoint AddCommentAsync posts to, told
        /// apart by the GET verb and the familyId query. Returns null on a non-success status or a
        /// failed call.
        /// </summary>
        public async Task<List<FamilyTreeCommentDTO>> GetFamilyTreeCommentsAsync(int familyId)
        {
            List<FamilyTreeCommentDTO> comments = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeCommentsRestUrl, string.Format("?familyId={0}", familyId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    comments = JsonConvert.DeserializeObject<List<FamilyTreeCommentDTO>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return comments;
        }

        /// <summary>
        /// Posts a group. The same endpoint also serves DeleteGroupAsync (DELETE with a groupId
        /// query) and GetGroupAsync (GET with a groupId query).
        /// </summary>
        public async Task<string> AddGroupAsync(Group group)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGroupRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(group), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Returns the server's string reply for the delete whatever the status, or the ERROR text
        /// if the request or parsing throws.
        /// </summary>
        public async Task<string> DeleteGroupAsync(int groupId)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGroupRestUrl, string.Format("?groupId={0}", groupId)));
            try
            {
                var response = await client.DeleteAsync(uri);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Uses the plural groups endpoint with a userId query. Null signals a non-success status
        /// or a failed call.
        /// </summary>
        public async Task<List<Group>> GetGroupsAsync(int userId)
        {
            List<Group> groups = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGroupsRestUrl, string.Format("?userId={0}", userId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    groups = JsonConvert.DeserializeObject<List<Group>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return groups;
        }

        /// <summary>
        /// The member endpoint takes three forms: POST with the member as JSON here, DELETE with a
        /// groupMemberId query, and GET with a groupId query for the member list.
        /// </summary>
        public async Task<string> AddGroupMemberAsync(GroupMember groupMember)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGroupMemberRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(groupMember), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        public async Task<string> DeleteGroupMemberAsync(int groupMemberId)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGroupMemberRestUrl, string.Format("?groupMemberId={0}", groupMemberId)));
            try
            {
                var response = await client.DeleteAsync(uri);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Uses the same URL constant as the add and delete member calls; the GET verb and the
        /// groupId query return the group's members as DTOs. Returns null on a non-success status
        /// or a failed call.
        /// </summary>
        public async Task<List<GroupMemberDTO>> GetGroupMembersAsync(int groupId)
        {
            List<GroupMemberDTO> members = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGroupMemberRestUrl, string.Format("?groupId={0}", groupId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    members = JsonConvert.DeserializeObject<List<GroupMemberDTO>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return members;
        }

        /// <summary>
        /// Posts a group post. The singular post endpoint also serves DeletePostAsync and
        /// GetPostAsync through a postId query, while GetPostsAsync uses the plural endpoint with a
        /// groupId query.
        /// </summary>
        public async Task<string> AddPostAsync(GroupPost post)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreePostRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(post), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        public async Task<string> DeletePostAsync(int postId)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreePostRestUrl, string.Format("?postId={0}", postId)));
            try
            {
                var response = await client.DeleteAsync(uri);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Returns null when the status is not 2xx or when the request or parsing throws.
        /// </summary>
        public async Task<GroupPostDTO> GetPostAsync(int postId)
        {
            GroupPostDTO post = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreePostRestUrl, string.Format("?postId={0}", postId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    post = JsonConvert.DeserializeObject<GroupPostDTO>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return post;
        }

        public async Task<List<GroupPostDTO>> GetPostsAsync(int groupId)
        {
            List<GroupPostDTO> posts = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreePostsRestUrl, string.Format("?groupId={0}", groupId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    posts = JsonConvert.DeserializeObject<List<GroupPostDTO>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return posts;
        }

        /// <summary>
        /// Finds the membership id for a group and user pair through the plural members endpoint.
        /// For groupId 3 and userId 9 the query is "?groupId=3&amp;userId=9". A returned 0 covers
        /// both a non-success status and a failure.
        /// </summary>
        public async Task<int> GetGroupMemberIdAsync(int groupId, int userId)
        {
            int groupMemberId = 0;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGroupMembersRestUrl, string.Format("?groupId={0}&userId={1}", groupId, userId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    groupMemberId = JsonConvert.DeserializeObject<int>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return groupMemberId;
        }

        /// <summary>
        /// Asks the server for a code without parameters and returns the JSON string that comes
        /// back. An empty string means the request did not succeed.
        /// </summary>
        public async Task<string> GetNewFamilyCodeAsync()
        {
            string code = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeCodeRestUrl, string.Empty));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    code = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return code;
        }

        /// <summary>
        /// Starts from a new Group, so a non-success status or a thrown exception returns an empty
        /// Group rather than null. Only a 2xx reply replaces it.
        /// </summary>
        public async Task<Group> GetGroupAsync(int groupId)
        {
            Group group = new Group();
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGroupRestUrl, string.Format("?groupId={0}", groupId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    group = JsonConvert.DeserializeObject<Group>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return group;
        }

        public async Task<User> GetUserByEmailAsync(string email)
        {
            User user = new User();
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.UserRestUrl, string.Format("?email={0}", Uri.EscapeDataString(email ?? string.Empty))));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    user = JsonConvert.DeserializeObject<User>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return user;
        }

         /// <summary>
         /// Sends the user with PUT to the same endpoint RegisterAsync posts to, so the verb alone
         /// separates a profile update from account creation. Returns the server's string or the
         /// ERROR text.
         /// </summary>
         public async Task<string> UpdateProfileAsync(User user)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.RegisterRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");
                var response = await client.PutAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Posts the contact form and returns the server's string reply whatever the status, or the
        /// ERROR text on an exception.
        /// </summary>
        public async Task<string> SendContactUs(FamilyTree.Models.ContactUs contactUs)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.ContactUsRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(contactUs), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Fetches a user by id through the registration endpoint with a userId query; this is the
        /// GET form of the URL used by RegisterAsync and UpdateProfileAsync. A failed call returns
        /// an empty User.
        /// </summary>
        public async Task<User> GetUserAsync(int userId)
        {
            User user = new User();
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.RegisterRestUrl, string.Format("?userId={0}", userId)));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    user = JsonConvert.DeserializeObject<User>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
            }

            return user;
        }

        /// <summary>
        /// get app link address for the platform
        /// </summary>
        public async Task<string> GetAppLinkAsync(int platformId)
        {
            string link = "";
            // platformId is passed as a number in the query. The link is the server's JSON string,
            // empty on a non-success status or a failed call.
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.AppLinkRestUrl, string.Format("?platformId={0}", platformId)));

            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    link = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception e)
            {
            }

            return link;
        }

        /// <summary>
        /// gift tree
        /// </summary>
        /// <param name="gift"></param>
        public async Task<string> GiftTreeAsync(FamilyTreeGift gift)
        {
            // Creates a gift with POST. ReceiveGiftAsync sends a gift to the same endpoint with
            // PUT, so the verb decides which step the server performs.
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGiftRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(gift), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// add notification
        /// </summary>
        /// <param name="notification"></param>
        public async Task<string> AddNotificationAsync(Notification notification)
        {
            // The notification endpoint has three uses: POST here to add, GET with userId to list,
            // and PUT in SeeNotificationAsync to mark one as seen.
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeNotificationRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(notification), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// get all user notification
        /// </summary>
        /// <param name="userId"></param>
        public async Task<List<Notification>> GetNotificationsAsync(int userId)
        {
            // Null signals a non-success status or a failed call, while a successful empty reply
            // gives an empty list.
            List<Notification> notifications = null;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeNotificationRestUrl, string.Format("?userId={0}", userId)));

            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    notifications = JsonConvert.DeserializeObject<List<Notification>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception e)
            {
            }

            return notifications;
        }

        /// <summary>
        /// update notification as seen
        /// </summary>
        /// <param name="notification"></param>
        public async Task<string> SeeNotificationAsync(Notification notification)
        {
            // Sends the whole Notification with PUT, the verb that separates this call from
            // AddNotificationAsync on the same URL.
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeNotificationRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(notification), Encoding.UTF8, "application/json");
                var response = await client.PutAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// receive gifted tree
        /// </summary>
        /// <param name="gift"></param>
        public async Task<string> ReceiveGiftAsync(FamilyTreeGift gift)
        {
            // The PUT counterpart of GiftTreeAsync on the gift endpoint. Returns the server's
            // string reply whatever the status, or the ERROR text.
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.FamilyTreeGiftRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(gift), Encoding.UTF8, "application/json");
                var response = await client.PutAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Returns the like count for a comment. Zero is returned both for a comment with no likes
        /// and for any failure, so the two cannot be told apart here.
        /// </summary>
        public async Task<int> GetLikeCountAsync(int commentId)
        {
            int likeCount = 0;
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.CommentLikeRestUrl, string.Format("?commentId={0}", commentId)));

            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    likeCount = JsonConvert.DeserializeObject<int>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception e)
            {
            }

            return likeCount;
        }

        /// <summary>
        /// Posts to the same like endpoint that GetLikeCountAsync reads with GET. The server's
        /// string reply is returned whatever the status.
        /// </summary>
        public async Task<string> AddCommentLikeAsync(CommentLike like)
        {
            string result = "";
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.CommentLikeRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(like), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }

        public async Task<string> ResetPasswordAsync(string email)
        {
            string result = "";
            // Posts to the same user endpoint that GetUserByEmailAsync reads with GET. Here the
            // email travels in the body instead of the query string.
            Uri uri = new Uri(string.Format(Constants.RestUrl + Constants.UserRestUrl, string.Empty));
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(email), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                result = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                result = $"ERROR {ex.Message}";
            }

            return result;
        }
    }
}
