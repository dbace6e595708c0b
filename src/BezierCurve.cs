// GameEngine keeps one beside NMath_CR, but strokes are sampled by NMath_CR only; nothing is
// asked of it.
public class BezierCurve {
}
