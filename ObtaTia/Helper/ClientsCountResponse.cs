/*
 * Parses the server's queue-size reply; on any deserialization exception it logs the error and
 * returns a ClientsCount of -1 instead, the same value the queue tracker uses for an unknown
 * count.
 */
using System;
using Android.Util;
using Newtonsoft.Json;

namespace ObtaTia.Helper
{
    public class ClientsCountResponse
    {
        public int ClientsCount { get; set; }

        public static ClientsCountResponse FromJson(String json)
        {
            try
            {
                ClientsCountResponse clientsCount = JsonConvert.DeserializeObject<ClientsCountResponse>(json);
                return clientsCount;
            }
            catch (Exception e)
            {
                Log.Error("ClientsCountResponse", e.ToString());
            }

            return new ClientsCountResponse { ClientsCount = -1 };
        }
    }
}
