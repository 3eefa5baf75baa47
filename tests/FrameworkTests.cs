/*
 * Tests the display and tween framework inside the scene stub. The static constructor loads one
 * clip definition from XML, registers its "walker" prototype on an atlas and builds that atlas,
 * once for all tests. Each test instance then resets the scene and the GUI display list before
 * running. The tests cover frame expansion and atlas packing, play modes, container transforms,
 * mouse routing among nested components, text wrapping and alignment, pools and linked lists, and
 * tweening.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Xunit;
using ZentaLix.DataS;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
using ZentaLix.Tween;
using ZentaLix.Tween.CustomEasing;

public class FrameworkTests
{
	// One clip, "walker": anim "walk" has frame 1, then frame 2 shown three times (repeatCount).
	private static readonly MCPrototype walker;

	/// <summary>
	/// Runs once before any test; the walk clip is loaded, then added as a prototype, then the
	/// atlas is built, and later tests read the UVs and material that the build produced.
	/// </summary>
	static FrameworkTests()
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml( "<clips><clip name='walker' FPS='10' defaultAnim='walk'><anim name='walk' frames='2'>"
			+ "<frame id='1' repeatCount='1' width='100' height='80' pivotX='50' pivotY='40' bmp_path='Clips/cavalry/idle_01'/>"
			+ "<frame id='2' repeatCount='3' width='60' height='80' pivotX='30' pivotY='40' bmp_path='Clips/cavalry/idle_02'/>"
			+ "</anim></clip></clips>" );
		MCManager.load( doc );
		MCPrototype proto = MCManager.addPrototype( "walker", "TestAtlas", Shader.Find( "spriteAlphaVertexColor" ) );
		MCManager.buildAtlas( "TestAtlas" );
		walker = proto;
	}

	/// <summary>
	/// xUnit makes a new instance per test, so each test gets a fresh engine and log and an empty
	/// GUI root.
	/// </summary>
	public FrameworkTests()
	{
		Play.Scene();
		UIDisplayList._root = null;
	}

	[Fact]
	public void ClipDefinitionsExpandRepeatedFramesAndPackThemOnOneAtlas()
	{
		MCAnim walk = walker.animations[ "walk" ];
		// Frame 1 shown once plus frame 2 shown three times gives 1 + 3 = 4 frames.
		Assert.Equal( 4, walk.totalFrames );
		Assert.Equal( new float[] { 100, 60, 60, 60 }, walk.baseWidth );
		// The repeated frame shares one rect of the atlas.
		Assert.Equal( new int[] { 0, 1, 1, 1 }, walk.frameIndexInAtlas );
		Assert.Equal( 2, walk.atlasUVs.Length );
		Assert.NotNull( walker.material );
		Assert.Same( walker.atlas, walker.material.mainTexture );
	}

	[Fact]
	public void AnUnknownClipIsLoggedAndGivesNoPrototype()
	{
		Assert.Null( MCManager.addPrototype( "nowhere", "TestAtlas", null ) );
		// Play.log is the writer that Play.Scene set up in the constructor, so it holds only this
		// test's output.
		Assert.Contains( "nowhere has not been found in the library", Play.log.ToString() );
	}

	/// <summary>
	/// Builds a clip from the shared "walker" prototype with the given play mode.
	/// </summary>
	private static MovieClip Walker( PlayMode p_mode )
	{
		MovieClip mc = new MovieClip();
		mc.init( "walker" );
		mc.playMode = p_mode;
		return mc;
	}

	[Fact]
	public void PlayModesLoopStopOnTheLastFrameOrBounce()
	{
		// At 10 FPS, 0.1 s plays one frame.
		MovieClip loop = Walker( PlayMode.LOOP ), once = Walker( PlayMode.ONCE ), pingpong = Walker( PlayMode.PINGPONG );
		List<int> loopFrames = new List<int>(), pingpongFrames = new List<int>();
		// Each 0.1 s step at 10 FPS advances one frame from frame 1: loop wraps 4 to 1, pingpong
		// turns at 4 and goes back to 1, once stays on 4 and stops.
		for ( int i = 0; i < 6; i++ )
		{
			loop._update( 0.1f );
			once._update( 0.1f );
			pingpong._update( 0.1f );
			loopFrames.Add( loop.currentFrame );
			pingpongFrames.Add( pingpong.currentFrame );
		}
		Assert.Equal( new int[] { 2, 3, 4, 1, 2, 3 }, loopFrames );
		Assert.Equal( new int[] { 2, 3, 4, 3, 2, 1 }, pingpongFrames );
		Assert.Equal( 4, once.currentFrame );
		Assert.False( once.isPlaying );
		Assert.True( loop.isPlaying );
		// A frame of another size reshapes the quad around its own pivot.
		Assert.Equal( new Vector3( -30, 40, 0 ), loop.graphics.mesh.vertices[ 0 ] );
	}

	[Fact]
	public void ChildrenFollowTheirContainerAndLeaveItWhenRemoved()
	{
		MovieClip parent = Walker( PlayMode.LOOP ), kept = Walker( PlayMode.LOOP ), folded = Walker( PlayMode.LOOP );
		parent.setPosition( 100, 50 );
		kept.setPosition( 10, 20 );
		parent.addChild( kept );
		// Without isAddingTRS the child stays where it stands in the world.
		Assert.Equal( new Vector3( 10, -20, 0 ), kept.go.transform.position );
		parent.isAddingTRS = true;
		parent.scaleX = 2f;
		folded.setPosition( 10, 20 );
		parent.addChild( folded );
		// With it, the child's position becomes relative to the container, scaled with it.
		Assert.Equal( new Vector3( 120, -70, 0 ), folded.go.transform.position );
		parent.x = 200;
		// Moving the parent carries the child along: 200 + 2 * 10 = 220.
		Assert.Equal( new Vector3( 220, -70, 0 ), folded.go.transform.position );
		Assert.Same( parent, folded.parent );
		parent.removeChild( folded );
		Assert.Null( folded.parent );
		Assert.Null( folded.go.transform.parent );
		Assert.Equal( new List<Object2D> { kept }, parent.children );
	}

	/// <summary>
	/// The listeners read uic.go.name only when an event fires, so renaming the object later
	/// changes the logged names; a drag also appends its deltaX.
	/// </summary>
	private static UIComponent Widget( UIComponent p_parent, float p_x, float p_y, List<string> p_events )
	{
		UIComponent uic = new UIComponent( "walker", p_x, p_y );
		foreach ( string type in new string[] { GUIMouseEvent.ROLL_OVER, GUIMouseEvent.ROLL_OUT, GUIMouseEvent.DOWN, GUIMouseEvent.UP, GUIMouseEvent.CLICK, GUIMouseEvent.DRAG, GUIMouseEvent.STOP_DRAG } )
		{
			uic.addEventListener( type, e => p_events.Add( uic.go.name + ":" + e.type + ( e is GUIMouseEvent && e.type == GUIMouseEvent.DRAG ? ( (GUIMouseEvent)e ).deltaX.ToString() : "" ) ) );
		}
		uic.go.name = "w" + p_events.Count + p_x;
		if ( p_parent == null ) UIDisplayList.addChild( uic );
		else
		{
			// Setting isAddingTRS on the parent makes the child's x and y relative to the parent.
			p_parent.isAddingTRS = true;
			p_parent.addChild( uic );
		}
		return uic;
	}

	/// <summary>
	/// Mouse y is given from the top of a 720 high screen and flipped to the input's bottom-origin
	/// y; the display list is updated after the frame so it sees the new pointer.
	/// </summary>
	private static void Mouse( float p_x, float p_yFromTop, bool p_click = false )
	{
		Play.Frame( () =>
		{
			InputFeed.Mouse( p_x, 720 - p_yFromTop );
			if ( p_click ) InputFeed.Click( 0 );
		} );
		UIDisplayList.update();
	}

	[Fact]
	public void MouseEventsGoToTheDeepestComponentUnderThePointer()
	{
		List<string> events = new List<string>();
		UIComponent outer = Widget( null, 300, 300, events );
		UIComponent inner = Widget( outer, 20, 0, events );
		inner.go.name = "inner";
		outer.go.name = "outer";
		// At x 260 the pointer is on outer but left of inner, which sits 20 further right.
		Mouse( 260, 300 );
		Assert.Equal( new List<string> { "outer:rollOver" }, events );
		events.Clear();
		// Over both: only the child, drawn on top, is hit.
		Mouse( 310, 300 );
		Assert.Equal( new List<string> { "outer:rollOut", "inner:rollOver" }, events );
		events.Clear();
		// The press at 310 followed by a move to 314 yields a drag whose deltaX is 4, then click,
		// mouseUp and stopDrag.
		Mouse( 310, 300, true );
		Mouse( 314, 300 );
		Assert.Equal( new List<string> { "inner:mouseDown", "inner:drag4", "inner:click", "inner:mouseUp", "inner:stopDrag" }, events );
		events.Clear();
		// A hidden component is not hit.
		inner.isVisible = false;
		outer.isVisible = false;
		Mouse( 314, 300 );
		Assert.Equal( new List<string> { "inner:rollOut" }, events );
		outer.destroy();
	}

	[Fact]
	public void TextWrapsAtTheFieldWidthAndAlignsItsLines()
	{
		FontData font = new FontData();
		font.load( "bebas_16" );
		// Every glyph of this font is 8 wide and advances 9.
		TextField tf = new TextField();
		tf.setFont( font );
		tf.init( "label", 60, 40 );
		tf.text = "AB CD EFGHIJ~K";
		Assert.Equal( 3 * font.lineHeight, tf.textHeight );
		Assert.Equal( 54, tf.textWidth );
		tf.align = Align.RIGHT;
		tf.color = Color.red;
		Vector3[] v = tf.graphics.mesh.vertices;
		// A quad a character, spaces included.
		Assert.Equal( 4 * 12, v.Length );
		// "AB CD" (45 wide) is pushed right by 9 within the 54 wide block; "K" starts the third line.
		Assert.Equal( 9f, v[ 0 ].x );
		Assert.Equal( 54f - 9f, v[ 44 ].x );
		Assert.Equal( -( 2 * font.lineHeight + 2 ), v[ 44 ].y );
		Assert.All( tf.graphics.mesh.colors, c => Assert.Equal( Color.red, c ) );
	}

	/// <summary>
	/// Counts clear() calls so the test can see that the pool clears a node when it is disposed.
	/// </summary>
	private class Node : INodeListable<Node>
	{
		public Node prev { get; set; }
		public Node next { get; set; }
		public TList<Node> parentList { get; set; }
		public int cleared;
		public void clear() { cleared++; }
		public void destroy() { }
	}

	[Fact]
	public void PoolsReuseDisposedNodesAndListsRelinkAroundRemovedOnes()
	{
		Pool<Node> pool = new Pool<Node>( 2, 3 );
		Node a = pool.create(), b = pool.create(), c = pool.create();
		Assert.Equal( 3, pool.length );
		pool.dispose( b );
		Assert.Equal( 1, b.cleared );
		// Disposing b unlinks it from the live nodes, so a and c now point at each other.
		Assert.Same( c, a.next );
		Assert.Same( a, c.prev );
		// The free list hands out its nodes from the head, the disposed one last.
		Node[] more = { pool.create(), pool.create(), pool.create(), pool.create(), pool.create(), pool.create(), pool.create(), pool.create() };
		Assert.Same( b, more[ 7 ] );
		// The length counts every node made: 3 at first plus 7 new ones, with b reused, gives 10.
		Assert.Equal( 10, pool.length );
		TList<Node> list = new TList<Node>();
		Node x = new Node(), y = new Node();
		list.append( x );
		list.prepend( y );
		// The list reads y, x; removing the tail x leaves y as the tail with no next.
		Assert.Same( x, list.removeItem( x ) );
		Assert.Same( y, list.tail );
		Assert.Null( y.next );
	}

	public class Target
	{
		public float alpha = 1f;
	}

	[Fact]
	public void TweenersEaseAFieldToItsTargetThenStop()
	{
		Target t = new Target();
		// The tweener is not kept in a variable; Tweener.updateAll drives every tweener that
		// exists.
		new Tweener( t, 1f, Cubic.easeIn, new PropTween( "alpha", 0f, 9f, typeof( Target ).GetField( "alpha" ) ) );
		Tweener.updateAll( 0.5f );
		// Cubic ease-in from 1 to 9 at half time: 1 + 8 * 0.125.
		Assert.Equal( 2f, t.alpha, 4 );
		Tweener.updateAll( 0.6f );
		// 0.5 + 0.6 s passes the 1 s duration, so the value lands exactly on 9 and the tweener
		// ends.
		Assert.Equal( 9f, t.alpha );
		t.alpha = 3f;
		Tweener.updateAll( 0.1f );
		// The finished tweener no longer writes the field, so a value set by hand stays.
		Assert.Equal( 3f, t.alpha );
	}
}
