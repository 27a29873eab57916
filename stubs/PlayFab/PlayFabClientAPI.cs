// Stand-in for PlayFab, the game backend and sign-in service, which can't be reached here: its
// client API over one in-memory title (PlayFabTitle), with no network. Each call checks what the
// service checks, stores or reads the player's record, and calls its callback at once.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabData
    {
        public static string TitleId;
        public static string AuthKey;

        // The title id comes from one setting.
        public static void LoadData()
        {
            TitleId = Environment.GetEnvironmentVariable("PLAYFAB_TITLE_ID");
        }
    }

    public enum PlayFabErrorCode
    {
        InvalidParams,
        InvalidPassword,
        InvalidUsername,
        EmailAddressNotAvailable,
        UsernameNotAvailable,
        NameNotAvailable,
        NotAuthenticated,
        AccountNotFound
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public Dictionary<string, List<string>> ErrorDetails = new Dictionary<string, List<string>>();

        internal PlayFabError(PlayFabErrorCode error)
        {
            Error = error;
        }

        internal PlayFabError(PlayFabErrorCode error, string key, string message) : this(error)
        {
            ErrorDetails[key] = new List<string> { message };
        }
    }

    // The title's players and sessions, as PlayFab's servers would hold them.
    public class PlayFabTitle
    {
        /// <summary>
        /// Players and sessions last only as long as the process, unlike PlayFab, which keeps them
        /// on its servers.
        /// </summary>
        public static PlayFabTitle Current = new PlayFabTitle();

        internal readonly List<Player> players = new List<Player>();
        internal readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();

        internal class Player
        {
            public string PlayFabId;
            public string Username;
            public string Password;
            public string Email;
            public string DisplayName;
            public string AndroidDeviceId;
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int> { { "GLD", 0 } };
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }
    }

    public static class PlayFabClientAPI
    {
        public static string AuthKey;

        static PlayFabTitle Title
        {
            get { return PlayFabTitle.Current; }
        }

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabError error = new PlayFabError(PlayFabErrorCode.InvalidParams);
            if (!LengthIn(request.Username, 3, 20))
                error.ErrorDetails["Username"] = new List<string> { "Username must be between 3 and 20 characters." };
            if (!LengthIn(request.Password, 6, 100))
                error.ErrorDetails["Password"] = new List<string> { "Password must be between 6 and 100 characters." };

            if (error.ErrorDetails.Count > 0)
                errorCallback(error);
            else if (Title.players.Exists(player => player.Username == request.Username))
                errorCallback(new PlayFabError(PlayFabErrorCode.UsernameNotAvailable, "Username", "User name not available."));
            else if (request.Email != null && Title.players.Exists(player => player.Email == request.Email))
                errorCallback(new PlayFabError(PlayFabErrorCode.EmailAddressNotAvailable, "Email", "Email address not available."));
            else
            {
                PlayFabTitle.Player player = NewPlayer();
                player.Username = request.Username;
                player.Password = request.Password;
                player.Email = request.Email;
                LogIn(player);
                resultCallback(new RegisterPlayFabUserResult { Username = player.Username });
            }
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(request.AndroidDeviceId))
            {
                errorCallback(new PlayFabError(PlayFabErrorCode.InvalidParams, "AndroidDeviceId", "The device id is required."));
                return;
            }
            PlayFabTitle.Player player = Title.players.Find(found => found.AndroidDeviceId == request.AndroidDeviceId);
            if (player == null && !request.CreateAccount)
            {
                errorCallback(new PlayFabError(PlayFabErrorCode.AccountNotFound, "AndroidDeviceId", "No account for this device."));
                return;
            }
            if (player == null)
            {
                player = NewPlayer();
                player.AndroidDeviceId = request.AndroidDeviceId;
            }
            LogIn(player);
            resultCallback(new LoginResult());
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabTitle.Player player = LoggedIn(errorCallback);
            if (player == null)
                return;
            if (!LengthIn(request.DisplayName, 3, 25))
                errorCallback(new PlayFabError(PlayFabErrorCode.InvalidParams, "DisplayName", "Display name must be between 3 and 25 characters."));
            else if (Title.players.Exists(other => other != player && other.DisplayName == request.DisplayName))
                errorCallback(new PlayFabError(PlayFabErrorCode.NameNotAvailable, "DisplayName", "Display name not available."));
            else
            {
                player.DisplayName = request.DisplayName;
                resultCallback(new UpdateUserTitleDisplayNameResult { DisplayName = player.DisplayName });
            }
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            ModifyCurrency(request.VirtualCurrency, request.Amount, resultCallback, errorCallback);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            ModifyCurrency(request.VirtualCurrency, -request.Amount, resultCallback, errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabTitle.Player player = LoggedIn(errorCallback);
            if (player != null)
                resultCallback(new GetUserInventoryResult { VirtualCurrency = new Dictionary<string, int>(player.VirtualCurrency) });
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabTitle.Player player = LoggedIn(errorCallback);
            if (player == null)
                return;
            if (request.PlayFabId != null)
                player = Title.players.Find(other => other.PlayFabId == request.PlayFabId);
            if (player == null)
            {
                errorCallback(new PlayFabError(PlayFabErrorCode.AccountNotFound, "PlayFabId", "No player " + request.PlayFabId + "."));
                return;
            }
            GetUserDataResult result = new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>() };
            foreach (KeyValuePair<string, string> entry in player.Data)
                result.Data[entry.Key] = new UserDataRecord { Value = entry.Value };
            resultCallback(result);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabTitle.Player player = LoggedIn(errorCallback);
            if (player == null)
                return;
            // Permission is ignored here, so GetUserData for another player returns every key,
            // unlike PlayFab, which shows other players only data written as Public.
            foreach (KeyValuePair<string, string> entry in request.Data)
                player.Data[entry.Key] = entry.Value;
            resultCallback(new UpdateUserDataResult());
        }

        public static void UpdateUserStatistics(UpdateUserStatisticsRequest request, Action<UpdateUserStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabTitle.Player player = LoggedIn(errorCallback);
            if (player == null)
                return;
            foreach (KeyValuePair<string, int> entry in request.UserStatistics)
                player.Statistics[entry.Key] = entry.Value;
            resultCallback(new UpdateUserStatisticsResult());
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (LoggedIn(errorCallback) == null)
                return;
            // The board always starts at the top here; PlayFab's request also takes a
            // StartPosition.
            List<PlayerLeaderboardEntry> board = Leaderboard(request.StatisticName, null);
            int count = Math.Min(request.MaxResultsCount ?? 10, board.Count);
            resultCallback(new GetLeaderboardResult { Leaderboard = board.GetRange(0, count) });
        }

        // The window of the board centred on the current player, who is on it even without the statistic.
        public static void GetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserRequest request, Action<GetLeaderboardAroundCurrentUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabTitle.Player player = LoggedIn(errorCallback);
            if (player == null)
                return;
            List<PlayerLeaderboardEntry> board = Leaderboard(request.StatisticName, player);
            int count = Math.Min(request.MaxResultsCount ?? 10, board.Count);
            int mine = board.FindIndex(entry => entry.PlayFabId == player.PlayFabId);
            int start = Math.Max(0, Math.Min(mine - (count - 1) / 2, board.Count - count));
            resultCallback(new GetLeaderboardAroundCurrentUserResult { Leaderboard = board.GetRange(start, count) });
        }

        static bool LengthIn(string text, int min, int max)
        {
            return text != null && text.Length >= min && text.Length <= max;
        }

        static PlayFabTitle.Player NewPlayer()
        {
            // Ids follow the player count in hexadecimal here, so the third player made gets
            // "0000000000000003", unlike ids PlayFab assigns.
            PlayFabTitle.Player player = new PlayFabTitle.Player { PlayFabId = (Title.players.Count + 1).ToString("X16") };
            Title.players.Add(player);
            return player;
        }

        static void LogIn(PlayFabTitle.Player player)
        {
            // A random key stands for PlayFab's session ticket; each login replaces it, so later
            // calls act for the most recent login.
            AuthKey = Guid.NewGuid().ToString("N");
            Title.sessions[AuthKey] = player;
        }

        static PlayFabTitle.Player LoggedIn(Action<PlayFabError> errorCallback)
        {
            PlayFabTitle.Player player;
            if (AuthKey != null && Title.sessions.TryGetValue(AuthKey, out player))
                return player;
            errorCallback(new PlayFabError(PlayFabErrorCode.NotAuthenticated, "SessionTicket", "This call needs a logged-in player."));
            return null;
        }

        static void ModifyCurrency(string currency, int change, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabTitle.Player player = LoggedIn(errorCallback);
            if (player == null)
                return;
            if (!player.VirtualCurrency.ContainsKey(currency))
            {
                errorCallback(new PlayFabError(PlayFabErrorCode.InvalidParams, "VirtualCurrency", "No currency " + currency + " in this title."));
                return;
            }
            player.VirtualCurrency[currency] += change;
            resultCallback(new ModifyUserVirtualCurrencyResult());
        }

        // Those with the statistic, highest first; the given player after them when he lacks it.
        static List<PlayerLeaderboardEntry> Leaderboard(string statisticName, PlayFabTitle.Player current)
        {
            List<PlayFabTitle.Player> ranked = Title.players.Where(player => player.Statistics.ContainsKey(statisticName))
                .OrderByDescending(player => player.Statistics[statisticName]).ToList();
            if (current != null && !ranked.Contains(current))
                ranked.Add(current);
            List<PlayerLeaderboardEntry> board = new List<PlayerLeaderboardEntry>();
            foreach (PlayFabTitle.Player player in ranked)
            {
                int value;
                player.Statistics.TryGetValue(statisticName, out value);
                board.Add(new PlayerLeaderboardEntry { PlayFabId = player.PlayFabId, DisplayName = player.DisplayName, StatValue = value, Position = board.Count });
            }
            return board;
        }
    }
}
