/*
 * Builds the active set of features (network, server reachability and handshake), keyed by their
 * type, and hooks one caller-supplied handler to every feature's StatusChanged.
 */
namespace SelraNia.Client.Web.Availability
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Server Feature Factory
  /// </summary>
  public class ServerFeatureFactory
  {
    /// <summary>
    /// server features and status
    /// </summary>
    private Dictionary<Type, ServerFeature> features;

    /// <summary>
    /// Initializes a new instance of the <see cref="ServerFeatureFactory"/> class.
    /// </summary>
    public ServerFeatureFactory()
    {
    }

    /// <summary>
    /// Gets the features.
    /// </summary>
    /// <param name="eventFunc">The event function.</param>
    /// <returns>Dictionary of server features</returns>
    public virtual Dictionary<Type, ServerFeature> GetFeatures(EventHandler eventFunc)
    {
      { // init server features
        // Each call creates fresh feature instances and replaces the stored dictionary, while
        // features from an earlier call keep the handler they were given.
        this.features = new Dictionary<Type, ServerFeature>();
        features.Add(typeof(NetworkServerFeature), new NetworkServerFeature());
        features.Add(typeof(OnlineServerFeature), new OnlineServerFeature());
        features.Add(typeof(ServerHandshakeFeature), new ServerHandshakeFeature());

        //// features connection event handler
        foreach (KeyValuePair<Type, ServerFeature> pair in this.features)
        {
          // A null eventFunc adds nothing, because combining with a null delegate leaves the event
          // unchanged.
          pair.Value.StatusChanged += eventFunc;
        }
      }

      return features;
    }
  }
}
