// Stand-in for the Google Maps Android API binding (Android.Gms.Maps, Android.Gms.Maps.Model): a map that keeps its markers and camera target (what the device prints), moves at once and raises marker and map clicks when the device taps them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Latitude and longitude are kept exactly as given, unlike the library's LatLng, which
        /// clamps latitude to between -90 and 90 degrees and normalizes longitude to at least -180
        /// and below 180.
        /// </summary>
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override bool Equals(object obj) => obj is LatLng o && o.Latitude == Latitude && o.Longitude == Longitude;
        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();
        public override string ToString() => "lat/lng: (" + Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// No check is made on the corners, unlike the library, whose constructor throws
        /// IllegalArgumentException when the northeast latitude is below the southwest latitude.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        /// <summary>
        /// A plain average of the corners. The library's center accounts for bounds that cross the
        /// antimeridian, so for such bounds the two differ.
        /// </summary>
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);

        public sealed class Builder : Java.Lang.Object
        {
            double south = double.PositiveInfinity, north = double.NegativeInfinity, west = double.PositiveInfinity, east = double.NegativeInfinity;
            public Builder Include(LatLng point)
            {
                south = Math.Min(south, point.Latitude); north = Math.Max(north, point.Latitude);
                west = Math.Min(west, point.Longitude); east = Math.Max(east, point.Longitude);
                return this;
            }
            public LatLngBounds Build()
            {
                if (double.IsInfinity(south)) throw new Java.Lang.IllegalStateException("no included points");
                return new LatLngBounds(new LatLng(south, west), new LatLng(north, east));
            }
        }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor(image);
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public float Alpha { get; private set; } = 1f;
        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions SetAlpha(float alpha) { Alpha = alpha; return this; }
    }

    public sealed class Marker : Java.Lang.Object
    {
        internal Marker(string id, MarkerOptions options) { Id = id; Position = options.Position; Title = options.Title; Icon = options.Icon; Alpha = options.Alpha; }
        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public BitmapDescriptor Icon { get; }
        public float Alpha { get; set; }
        public bool IsInfoWindowShown { get; private set; }
        public void ShowInfoWindow() => IsInfoWindowShown = true;
        public void HideInfoWindow() => IsInfoWindowShown = false;
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float? zoom) { Target = target; Zoom = zoom; }
        // null when the update only scrolls by pixels
        public LatLng Target { get; }
        public float? Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        /// <summary>
        /// The width, height and padding are ignored and no zoom is computed. The camera only moves
        /// to the center of the bounds and keeps its zoom, whereas the library picks the zoom that
        /// fits the bounds into the given size.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int width, int height, int padding) => new CameraUpdate(bounds.Center, null);
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
        /// <summary>
        /// The pixel offsets are ignored: with no target and no zoom, MoveCamera leaves the camera
        /// where it is, whereas the library scrolls it.
        /// </summary>
        public static CameraUpdate ScrollBy(float xPixel, float yPixel) => new CameraUpdate(null, null);
    }

    public sealed class GoogleMapOptions : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; private set; }
        public bool ZoomGesturesEnabled { get; private set; } = true;
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) { ZoomControlsEnabled = enabled; return this; }
        public GoogleMapOptions InvokeZoomGesturesEnabled(bool enabled) { ZoomGesturesEnabled = enabled; return this; }
    }

    public sealed class Projection : Java.Lang.Object
    {
        // a text device draws no map: every point is at the screen's origin
        public Point ToScreenLocation(LatLng location) => new Point(0, 0);
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        readonly List<Marker> markers = new List<Marker>();
        int nextMarker;

        public IList<Marker> Markers => markers.AsReadOnly();
        public LatLng CameraTarget { get; private set; }
        public float CameraZoom { get; private set; }
        public bool MyLocationEnabled { get; set; }
        public Projection Projection { get; } = new Projection();

        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<MapClickEventArgs> MapClick;
        public event EventHandler<MyLocationChangeEventArgs> MyLocationChange;

        // the view that shows this map: its markers show as views the device prints and taps
        internal MapView View;
        public Marker AddMarker(MarkerOptions options) { var m = new Marker("m" + nextMarker++, options); markers.Add(m); View?.ShowMarker(m); return m; }
        public void Clear() { markers.Clear(); View?.RemoveAllViews(); }
        public void MoveCamera(CameraUpdate update) { if (update.Target != null) CameraTarget = update.Target; if (update.Zoom.HasValue) CameraZoom = update.Zoom.Value; }
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);
        /// <summary>
        /// The camera jumps at once and OnFinish runs before this returns. The library animates
        /// over time and calls OnFinish later, when the animation ends.
        /// </summary>
        public void AnimateCamera(CameraUpdate update, ICancelableCallback callback) { MoveCamera(update); callback?.OnFinish(); }

        // the device taps a marker or a point of the map through these
        public void PerformMarkerClick(Marker marker)
        {
            var args = new MarkerClickEventArgs(false, marker);
            MarkerClick?.Invoke(this, args);
            if (!args.Handled) { marker.ShowInfoWindow(); CameraTarget = marker.Position; }
        }
        public void PerformMapClick(LatLng point) => MapClick?.Invoke(this, new MapClickEventArgs(point));

        public interface ICancelableCallback : IJavaObject
        {
            void OnCancel();
            void OnFinish();
        }
        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker) { Handled = handled; Marker = marker; }
            public bool Handled { get; set; }
            public Marker Marker { get; }
        }
        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point) { Point = point; }
            public LatLng Point { get; }
        }
        public class MyLocationChangeEventArgs : EventArgs
        {
            public MyLocationChangeEventArgs(Android.Locations.Location location) { Location = location; }
            public Android.Locations.Location Location { get; }
        }
    }

    // The view that shows a map on the screen (the device prints its markers).
    public class MapView : FrameLayout
    {
        public MapView(Context context) : base(context) { Map.View = this; }
        public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { Map.View = this; }
        public GoogleMap Map { get; } = new GoogleMap();
        internal void ShowMarker(Marker marker)
        {
            var view = new TextView(Context) { Text = marker.Title ?? marker.Id };
            view.Click += (s, e) => Map.PerformMarkerClick(marker);
            AddView(view);
        }
    }

    // The map is ready once the fragment's view exists; the callbacks then run on the UI queue.
    public class SupportMapFragment : Android.Support.V4.App.Fragment
    {
        readonly List<IOnMapReadyCallback> pending = new List<IOnMapReadyCallback>();
        MapView mapView;

        public SupportMapFragment() { }
        /// <summary>
        /// The options are dropped, unlike the library, which applies them to the map it creates.
        /// </summary>
        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment();

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            pending.Add(callback);
            if (mapView != null) DeliverMap();
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mapView = new MapView(inflater.Context);
            if (pending.Count > 0) DeliverMap();
            return mapView;
        }

        void DeliverMap()
        {
            var view = mapView;
            Android.App.DeviceHost.Post(() =>
            {
                var callbacks = pending.ToArray();
                pending.Clear();
                foreach (var c in callbacks) c.OnMapReady(view.Map);
            }, 0);
        }
    }
}
