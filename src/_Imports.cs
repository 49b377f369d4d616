using System.Net.Http;
using System.Net.Http.Json;
